/*
 * Holds integer IDs for the app's XML resources, with private constructors so the nested classes
 * are never instantiated.
 */
namespace WorkLog.Droid
{
	public partial class Resource
	{
		public partial class Styleable
		{
			
			private Styleable ()
			{
			}
		}
		
		public partial class Xml
		{
			/// <summary>
			/// Values rise by one per entry, in name order.
			/// </summary>
			public const int com_android_billingclient_phenotype = 2131886080;
			
			public const int file_provider_paths = 2131886081;
			
			public const int image_share_filepaths = 2131886082;
			
			public const int standalone_badge = 2131886083;
			
			public const int standalone_badge_gravity_bottom_end = 2131886084;
			
			public const int standalone_badge_gravity_bottom_start = 2131886085;
			
			public const int standalone_badge_gravity_top_start = 2131886086;
			
			public const int standalone_badge_offset = 2131886087;
			
			public const int xamarin_essentials_fileprovider_file_paths = 2131886088;
			
			static Xml()
			{
				// Runs once when Xml is first initialized, handing ID updates to the Android
				// runtime.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
		}
	}
}
