/*
 * Two purchase kinds: subscription is 0 and Inapp is 1.
 */
namespace App.Tools
{
    public enum PurchaseType
    {
        subscription,
        Inapp
    }
}
