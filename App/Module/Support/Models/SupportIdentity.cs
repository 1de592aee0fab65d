/*
 * App key and platform that SupportVM copies into each new ticket.
 */
namespace App.Module.Support.Models
{
	public class SupportIdentity
	{
		public string AppKey { get; set; }

		public string Platform { get; set; }
	}
}
