/*
 * Code-behind for a day element view that stores the given form view model and builds its XAML
 * layout.
 */
using WorkLog.Core.Form.Models;
using WorkLog.Forms.Form.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms.Form.Views.Elements {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DayView : ContentView {
		private readonly FormVM _formVM;

		public DayView(FormVM formVM, ElementModel question) {
			_formVM = formVM;
			// Creates the controls declared in the compiled XAML for this view.
			InitializeComponent();
		}
	}
}
