/*
 * Simple data shapes for named groups of permissions, where each permission carries a name and
 * display text.
 */
using System.Collections.Generic;
using Xamarin.Essentials;

namespace App.Module.PayWall.Models
{
    public class PermissionGroup
    {
        public string name { get; set; }
        public string text { get; set; }
        public List<PermissionModel> permissions { get; set; }
    }
    public class PermissionModel
    {
        public string name { get; set; }
        public string text { get; set; }
    }
}
