/*
 * A content view whose layout comes entirely from its compiled XAML, with no added logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms.Form.Views.Elements
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TotalTimeView : ContentView
	{
		public TotalTimeView()
		{
			InitializeComponent();
		}
	}
}
