/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace WorkLog.Forms.Job.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobView : ContentView
    {
        public JobView()
        {
            // Builds the XAML-defined children; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
