/*
 * Content view whose layout comes from its paired XAML, compiled at build time.
 */
namespace WorkLog.Forms.XForm.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SectionView : ContentView
    {
        public SectionView()
        {
            // Builds the elements declared in XAML; named elements stay null until this runs.
            this.InitializeComponent();
        }
    }
}
