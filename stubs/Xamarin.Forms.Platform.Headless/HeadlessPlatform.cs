// Stand-in for the device's Xamarin.Forms platform: sets Xamarin.Forms up headless, makes pages
// platform-enabled, and answers their dialogs through a hook that the host and the tests set.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Headless
{
    public static class HeadlessPlatform
    {
        private static readonly object Subscriber = new object();
        private static readonly ConditionalWeakTable<Page, object> Followed = new ConditionalWeakTable<Page, object>();
        private static readonly ConditionalWeakTable<Application, object> FollowedApps = new ConditionalWeakTable<Application, object>();
        private static bool _initialized;

        /// <summary>
        /// Given the request, the pressed button's text (a prompt: the typed text, or null for Cancel).
        /// While null, an alert and an action sheet answer Cancel and a prompt null.
        /// </summary>
        public static Func<DialogRequest, string> Answer { get; set; }

        /// <summary>Every dialog shown since Init or Clear, in order.</summary>
        public static List<DialogRequest> Dialogs { get; } = new List<DialogRequest>();

        public static event Action<DialogRequest> DialogShown;

        /// <summary>
        /// Sets Device.PlatformServices and the system resources, and listens for page dialogs. Runs once.
        /// </summary>
        public static void Init()
        {
            if (_initialized)
            {
                return;
            }
            _initialized = true;
            Device.PlatformServices = new HeadlessPlatformServices();
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new HeadlessSystemResources());

            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, args) =>
            {
                var pressed = Show(new DialogRequest
                {
                    Kind = DialogKind.Alert,
                    Page = page,
                    Title = args.Title,
                    Message = args.Message,
                    Accept = args.Accept,
                    Cancel = args.Cancel,
                });
                args.SetResult(pressed != null && pressed == args.Accept);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (page, args) =>
            {
                var pressed = Show(new DialogRequest
                {
                    Kind = DialogKind.ActionSheet,
                    Page = page,
                    Title = args.Title,
                    Cancel = args.Cancel,
                    Destruction = args.Destruction,
                    Buttons = args.Buttons?.ToList() ?? new List<string>(),
                });
                args.SetResult(pressed ?? args.Cancel);
            });
            MessagingCenter.Subscribe<Page, PromptArguments>(Subscriber, Page.PromptSignalName, (page, args) =>
            {
                var typed = Show(new DialogRequest
                {
                    Kind = DialogKind.Prompt,
                    Page = page,
                    Title = args.Title,
                    Message = args.Message,
                    Accept = args.Accept,
                    Cancel = args.Cancel,
                    InitialValue = args.InitialValue,
                });
                args.SetResult(typed);
            });
        }

        /// <summary>Forgets the dialogs shown so far.</summary>
        public static void Clear()
        {
            Dialogs.Clear();
        }

        /// <summary>
        /// Makes the page and the pages in it platform-enabled, and so every page later added to it,
        /// pushed on a navigation page in it or pushed modally on Application.Current.
        /// </summary>
        public static void Show(Page page)
        {
            if (page == null)
            {
                return;
            }
            Enable(page);
            if (Application.Current != null)
            {
                Follow(Application.Current);
            }
        }

        /// <summary>
        /// Starts the app as a platform would: shows its main page (and each later one), starts it,
        /// and sends Appearing to the visible pages.
        /// </summary>
        public static void Start(Application app)
        {
            Show(app.MainPage);
            Follow(app);
            app.SendStart();
            app.MainPage?.SendAppearing();
        }

        /// <summary>
        /// Enables the element's pages and follows their changes: pages added below them are enabled,
        /// and pushes, pops and tab changes on screen send Appearing and Disappearing.
        /// </summary>
        private static void Enable(Element element)
        {
            foreach (var page in new[] { element }.Concat(element.Descendants()).OfType<Page>())
            {
                page.IsPlatformEnabled = true;
                if (Followed.TryGetValue(page, out _))
                {
                    continue;
                }
                Followed.Add(page, null);
                page.ChildAdded += (sender, e) => Enable(e.Element);
                if (page is NavigationPage navigation)
                {
                    navigation.Pushed += (sender, e) =>
                    {
                        var stack = navigation.Navigation.NavigationStack;
                        if (IsOnScreen(navigation) && stack.Count > 1)
                        {
                            stack[stack.Count - 2].SendDisappearing();
                            e.Page.SendAppearing();
                        }
                    };
                    navigation.Popped += (sender, e) => Uncover(navigation, new[] { e.Page });
                    navigation.PoppedToRoot += (sender, e) => Uncover(navigation, ((PoppedToRootEventArgs)e).PoppedPages);
                }
                if (page is TabbedPage tabbed)
                {
                    Page previous = tabbed.CurrentPage;
                    tabbed.CurrentPageChanged += (sender, e) =>
                    {
                        if (IsOnScreen(tabbed))
                        {
                            previous?.SendDisappearing();
                            tabbed.CurrentPage?.SendAppearing();
                        }
                        previous = tabbed.CurrentPage;
                    };
                }
            }
        }

        /// <summary>
        /// Enables the app's modal pages and new main pages; modal pushes and pops and main page
        /// changes send Appearing and Disappearing.
        /// </summary>
        private static void Follow(Application app)
        {
            if (FollowedApps.TryGetValue(app, out _))
            {
                return;
            }
            FollowedApps.Add(app, null);
            app.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    app.MainPage?.SendDisappearing();
                }
            };
            app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage) && app.MainPage != null)
                {
                    Enable(app.MainPage);
                    app.MainPage.SendAppearing();
                }
            };
            app.ModalPushed += (sender, e) =>
            {
                Enable(e.Modal);
                var stack = app.NavigationProxy.ModalStack;
                (stack.Count > 1 ? stack[stack.Count - 2] : app.MainPage)?.SendDisappearing();
                e.Modal.SendAppearing();
            };
            app.ModalPopped += (sender, e) =>
            {
                e.Modal.SendDisappearing();
                (app.NavigationProxy.ModalStack.LastOrDefault() ?? app.MainPage)?.SendAppearing();
            };
        }

        /// <summary>After a pop: the popped pages disappear and the navigation page's new top appears.</summary>
        private static void Uncover(NavigationPage navigation, IEnumerable<Page> popped)
        {
            if (!IsOnScreen(navigation))
            {
                return;
            }
            foreach (var page in popped)
            {
                page.SendDisappearing();
            }
            navigation.CurrentPage?.SendAppearing();
        }

        /// <summary>
        /// Whether the page is on screen: the top modal page or the main page of Application.Current,
        /// or the current page of a container on screen.
        /// </summary>
        private static bool IsOnScreen(Page page)
        {
            var app = Application.Current;
            var shown = app?.NavigationProxy.ModalStack.LastOrDefault() ?? app?.MainPage;
            while (shown != null && shown != page)
            {
                shown = (shown as IPageContainer<Page>)?.CurrentPage;
            }
            return shown != null;
        }

        private static string Show(DialogRequest request)
        {
            Dialogs.Add(request);
            DialogShown?.Invoke(request);
            return Answer?.Invoke(request);
        }
    }
}
