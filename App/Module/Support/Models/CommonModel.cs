/*
 * Ticket data for the support server, nested as SupportRequest, then SendOne, then TicketModel
 * with its customer and app; Newtonsoft.Json writes these property names exactly as they stand.
 */
using System;

namespace App.Module.Support.Models
{
    public class CustomerModel
    {
        public string name { get; set; }

        public string email { get; set; }
    }

    public class AppModel
    {
        public string key { get; set; }

        public string platform { get; set; }
    }

    public class TicketModel 
    {
        public string id { get; set; }
        public CustomerModel user { get; set; }

        public AppModel app { get; set; }

        public string message { get; set; }

        public string priority { get; set; }

        public bool archived { get; set; }

        /// <summary>
        /// SupportVM fills this from DateTime.UtcNow.Ticks, which counts 100-nanosecond units since
        /// year 1, not Unix time.
        /// </summary>
        public long createdAt { get; set; }
    }

    public class SupportRequest
    {
        public string Action { get; set; }

        public object Payload { get; set; }
    }

    public class SendOne
    {
        public TicketModel Model { get; set; }
    }
}
