/*
 * Holds the local time of the last subscription check, saved by SubCheck.
 */
using System;

namespace App.Module.PayWall.Services
{
    public class SubCheckModel
    {
        public DateTime ValidationDate { get; set; }
    }
    
}
