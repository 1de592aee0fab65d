/*
 * A single permission: its name and its display text.
 */
namespace App.Module.PayWall.Models
{
    public class PermissionModel
    {
        public string name { get; set; }
        public string text { get; set; }
    }
}
