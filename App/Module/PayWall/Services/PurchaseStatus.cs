/*
 * Lists the outcomes of a purchase flow, numbered from 1, so a default zero value matches no
 * member.
 */
using Plugin.InAppBilling;

namespace App.Module.PayWall.Services
{
    public enum PurchaseStatus
    {
        NoConnectionToBilling = 1,
        PurchaseFailed = 2,
        ServerActivationFailed = 3,
        Activated = 4,
        InvalidInput = 5,
        NoPurchases = 6
    };
}
