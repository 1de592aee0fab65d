/*
 * Code-behind for a page that loads its XAML layout and sets a fixed "Knowledge Base" title.
 */
using App.Module.UI.Base.Views;
using App.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace App.Module.Support.KnowledgeBase.Views
{
    public partial class KnowledgeBasePage : ContentPage
    {
        public KnowledgeBasePage()
        {
            InitializeComponent();
            Title = "Knowledge Base";
        }
    }
}
