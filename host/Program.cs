// The example host: does the phone's part for the app. It makes the app's documents folder, sets up
// the platform stand-in, starts App.Forms.App and prints what shows and each dialog (answered with
// Cancel, or the prompt's own text). Each line read from standard input prints the page showing
// now; the program ends when standard input ends.
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Headless;

namespace WorkLog.Host
{
    public static class Program
    {
        public static void Main()
        {
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Documents"));
            HeadlessPlatform.Init();
            HeadlessPlatform.DialogShown += dialog => Console.WriteLine(dialog);

            var app = new App.Forms.App();
            HeadlessPlatform.Start(app);

            PrintPage(app);
            while (Console.ReadLine() != null)
            {
                PrintPage(app);
            }
        }

        static void PrintPage(Application app)
        {
            var page = app.MainPage.Navigation.ModalStack.LastOrDefault() ?? app.MainPage;
            while (true)
            {
                Console.WriteLine($"Page: {page.GetType().Name} \"{page.Title}\"");
                if (page is NavigationPage navigationPage)
                {
                    page = navigationPage.CurrentPage;
                }
                else if (page is TabbedPage tabbedPage)
                {
                    page = tabbedPage.CurrentPage;
                }
                else
                {
                    break;
                }
            }
        }
    }
}
