/*
 * Hosts the compiled week selector XAML, binding it to the view model passed in.
 */
using WorkLog.Forms.WeekSelector.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms.WeekSelector.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WeekSelectorView : ContentView
	{
		public WeekSelectorView (WeekSelectorVM vm)
		{
			// Set before InitializeComponent so bindings built from the XAML find the view model
			// right away.
			BindingContext = vm;

			InitializeComponent ();
		}
	}
}
