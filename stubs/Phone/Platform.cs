// Stand-in of the phone platform that Xamarin.Forms runs on (not a renderer): the platform
// services (Android, a main thread that runs calls at once, timers, named sizes), the system
// resources, and the page lifecycle a renderer drives: Appearing and Disappearing when a page is
// pushed, popped or popped to root and when the current tab changes (popups are driven by the
// popup stand-in). It also plays the user's back button and lays out the items of a list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Phone
{
    public static class Platform
    {
        static readonly Dictionary<TabbedPage, Page> CurrentTabs = new Dictionary<TabbedPage, Page>();

        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        /// <summary>
        /// Starts the app and shows its main page, as the phone does on launch.
        /// </summary>
        public static void Start(Application app)
        {
            app.PageAppearing += (sender, page) =>
            {
                if (page is ContentPage)
                    Console.WriteLine($"[screen] {page.Title ?? page.GetType().Name}");
            };
            if (app.MainPage is NavigationPage nav)
            {
                nav.Pushed += (sender, e) =>
                {
                    var stack = nav.Navigation.NavigationStack;
                    stack[stack.Count - 2].SendDisappearing();
                    Watch(e.Page);
                    e.Page.SendAppearing();
                };
                nav.Popped += (sender, e) =>
                {
                    e.Page.SendDisappearing();
                    nav.CurrentPage.SendAppearing();
                };
                nav.PoppedToRoot += (sender, e) =>
                {
                    foreach (var page in ((PoppedToRootEventArgs)e).PoppedPages)
                        page.SendDisappearing();
                    nav.CurrentPage.SendAppearing();
                };
                Watch(nav.RootPage);
            }
            app.SendStart();
            app.MainPage.SendAppearing();
        }

        /// <summary>
        /// The back button: closes the top popup, else goes to the app's pages. False means the
        /// app lets the phone close it.
        /// </summary>
        public static bool Back()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
                return true;
            }
            var handled = Application.Current.MainPage.SendBackButtonPressed();
            if (!handled)
                Console.WriteLine("[screen] the app closes");
            return handled;
        }

        /// <summary>
        /// The page on top of the navigation stack, or its current tab.
        /// </summary>
        public static Page VisiblePage
        {
            get
            {
                var page = (Application.Current.MainPage as NavigationPage)?.CurrentPage ?? Application.Current.MainPage;
                return page is TabbedPage tabs ? tabs.CurrentPage : page;
            }
        }

        /// <summary>
        /// Lays out a list as its renderer does: a view from the template for each group header
        /// and each item, made a child of the list and bound to its item.
        /// </summary>
        public static List<View> Items(ItemsView list)
        {
            var views = new List<View>();
            var grouped = list is GroupableItemsView groupable && groupable.IsGrouped;
            foreach (var item in list.ItemsSource ?? new object[0])
            {
                if (grouped)
                {
                    views.Add(Realize(list, ((GroupableItemsView)list).GroupHeaderTemplate, item));
                    foreach (var child in (System.Collections.IEnumerable)item)
                        views.Add(Realize(list, list.ItemTemplate, child));
                }
                else
                {
                    views.Add(Realize(list, list.ItemTemplate, item));
                }
            }
            return views;
        }

        static View Realize(ItemsView list, DataTemplate template, object item)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, list);
            var view = (View)template.CreateContent();
            list.AddLogicalChild(view);
            view.BindingContext = item;
            return view;
        }

        static void Watch(Page page)
        {
            if (page is TabbedPage tabs && !CurrentTabs.ContainsKey(tabs))
            {
                CurrentTabs[tabs] = tabs.CurrentPage;
                tabs.CurrentPageChanged += (sender, e) =>
                {
                    var nav = Application.Current.MainPage as NavigationPage;
                    if (nav == null || nav.CurrentPage == tabs)
                    {
                        CurrentTabs[tabs]?.SendDisappearing();
                        tabs.CurrentPage?.SendAppearing();
                    }
                    CurrentTabs[tabs] = tabs.CurrentPage;
                };
            }
        }
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Dark;

        public void BeginInvokeOnMainThread(Action action) => action();

        public Ticker CreateTicker() => new TimerTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 16;
                case NamedSize.Large: return 20;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 96;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri);

        public IIsolatedStorageFile GetUserStoreForApplication() => new FolderStore();

        public void OpenUriAction(Uri uri) => Console.WriteLine($"[launcher] open {uri}");

        public void QuitApplication() => Console.WriteLine("[screen] the app closes");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Run(async () =>
            {
                do
                {
                    await Task.Delay(interval);
                }
                while (callback());
            });
        }
    }

    /// <summary>
    /// The app's own storage (the image cache), a folder in the app data folder.
    /// </summary>
    class FolderStore : IIsolatedStorageFile
    {
        static string PathOf(string path) => System.IO.Path.Combine(AppData.Folder, "store", path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(PathOf(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(PathOf(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(PathOf(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(PathOf(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
            Task.FromResult<Stream>(File.Open(PathOf(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
            Task.FromResult<Stream>(File.Open(PathOf(path), mode, access, share));
    }

    class TimerTicker : Ticker
    {
        Timer _timer;

        protected override void EnableTimer() => _timer = new Timer(_ => SendSignals(), null, 0, 16);

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }
}
