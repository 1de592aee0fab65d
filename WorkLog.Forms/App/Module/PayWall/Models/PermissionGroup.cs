/*
 * A named group of permissions with display text; permissions starts out null.
 */
using System.Collections.Generic;

namespace App.Module.PayWall.Models
{
    public class PermissionGroup
    {
        public string name { get; set; }
        public string text { get; set; }
        public List<PermissionModel> permissions { get; set; }
        
    }
}
