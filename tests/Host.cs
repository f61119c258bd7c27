using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MarcTron.Plugin;
using Rg.Plugins.Popup.Services;
using TvMazeService;
using TvSeriesBook.Helper;
using TvSeriesBook.Helpers;
using TvSeriesBook.ViewModels;
using TvSeriesBook.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TvSeriesBook.Tests
{
    /// <summary>
    /// Runs the real App on the phone stand-in against the TVmaze stand-in on loopback, with its
    /// data in a temporary folder, and plays the user.
    /// </summary>
    public static class Host
    {
        public static readonly string Address;
        /// <summary>
        /// A GUID names the folder so runs never share data; each install is a numbered subfolder
        /// under it.
        /// </summary>
        static readonly string Data = Path.Combine(Path.GetTempPath(), "tvsb-tests-" + Guid.NewGuid().ToString("N"));
        static StringWriter _output = new StringWriter();
        /// <summary>
        /// Incremented before use, so the first install gets folder "1", the second "2", and so on.
        /// </summary>
        static int _installs;

        static Host()
        {
            // Binding to port 0 makes the OS choose a free port, which is read and then released
            // so the server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Address = $"http://127.0.0.1:{port}/";
            Environment.SetEnvironmentVariable("TVMAZE_BASE_ADDRESS", Address);
            // The trailing slash is trimmed for the server's base URL; Wait blocks until it
            // listens, before any app request.
            TvMazeServer.Build(Address.TrimEnd('/')).StartAsync().Wait();
            Phone.Platform.Init();
        }

        public static string Output => _output.ToString();

        /// <summary>
        /// A fresh install: no settings, an empty database, online. Unless firstStart, the consent
        /// was already answered.
        /// </summary>
        public static App Start(bool firstStart = false)
        {
            // The app's awaits resume on the thread pool, as no test's context waits for them.
            SynchronizationContext.SetSynchronizationContext(null);
            // PopupNavigation.Instance outlives each test, so popups left by an earlier test are
            // closed first.
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync().Wait();
            // A fresh folder means no settings file and an empty database for this install.
            Environment.SetEnvironmentVariable("TVSERIESBOOK_DATA", Path.Combine(Data, (++_installs).ToString()));
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            MyController.IsServerReachable = true;
            MyPopupPage.CanShowPopup = true;
            MainViewModel.ToUpdate = CalendarViewModel.ToUpdate = WhatToSeeViewModel.ToUpdate = SearchSeriesViewModel.ToUpdate = true;
            MainViewModel.NeedToReset = false;
            InfoPerSerieViewModel.ToUpdate = false;
            if (!firstStart)
                Settings.UsePersonalizedAds = 0;
            return Restart();
        }

        /// <summary>
        /// Starts the app again on the data it has.
        /// </summary>
        public static App Restart()
        {
            // With no answers the input reader is empty, so answers queued but unused by an
            // earlier test do not leak in.
            Answer();
            // A new writer per launch makes Output show only what this launch printed.
            _output = new StringWriter();
            Console.SetOut(_output);
            var app = new App();
            Phone.Platform.Start(app);
            return app;
        }

        /// <summary>
        /// The user's answers to the confirmations to come, "y" or "n" each.
        /// </summary>
        public static void Answer(params string[] answers)
        {
            Console.SetIn(new StringReader(string.Join("\n", answers)));
        }

        public static void Until(Func<bool> condition)
        {
            // Gives the app 15 seconds, checked every 20 ms, so about 750 checks before the
            // timeout.
            var end = DateTime.Now.AddSeconds(15);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("the app did not get there");
                Thread.Sleep(20);
            }
        }

        public static Page Visible => Phone.Platform.VisiblePage;

        public static NavigationPage Nav => (NavigationPage)Application.Current.MainPage;

        /// <summary>
        /// Depth-first: the root, then the whole subtree of each logical child in order.
        /// </summary>
        public static IEnumerable<Element> All(Element root) =>
            new[] { root }.Concat(root.LogicalChildren.SelectMany(All));

        /// <summary>
        /// First throws when nothing matches, so a missing element fails the test at once.
        /// </summary>
        public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element =>
            All(root).OfType<T>().First(e => match == null || match(e));

        public static void Tap(Element root, string text)
        {
            // The first Label or Button with that exact text wins; a label must carry exactly one
            // tap recognizer or Single throws.
            var element = All(root).First(e => (e as Label)?.Text == text || (e as Button)?.Text == text);
            if (element is Button button)
                button.SendClicked();
            else
                ((View)element).GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped((View)element);
        }

        public static void Tap(View view)
        {
            // Fires every tap recognizer on the view, not just one.
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                tap.SendTapped(view);
        }

        public static void Toolbar(Page page, string text)
        {
            var item = page.ToolbarItems.First(i => i.Text == text);
            item.Command.Execute(item.CommandParameter);
        }

        /// <summary>
        /// Setting CurrentPage raises CurrentPageChanged, which the platform turns into
        /// Disappearing and Appearing.
        /// </summary>
        public static void Go(int tab) => App.TabPage.CurrentPage = App.TabPage.Children[tab];

        /// <summary>
        /// Another tab and back, so My series appears again.
        /// </summary>
        public static void Reappear()
        {
            // My series is tab 0, so leaving for tab 1 and returning makes it appear again.
            Go(1);
            Go(0);
        }

        public static CollectionView List(Page page) => Find<CollectionView>(page);

        public static Switch SwitchOf(Page page, string label) =>
            Find<Switch>(Find<Label>(page, l => l.Text == label).Parent);

        public static List<Models.TvShow.Show> MyShows() =>
            ((IEnumerable<Models.TvShow.Show>)List(App.TabPage.Children[0]).ItemsSource).ToList();

        /// <summary>
        /// Opens a followed show's episodes tab from My series.
        /// </summary>
        public static ShowEpisodesPage OpenEpisodes()
        {
            Reappear();
            List(App.TabPage.Children[0]).SelectedItem = MyShows()[0];
            // The cast expects the selection to have pushed a TabbedPage onto the navigation
            // stack.
            var tabs = (TabbedPage)Nav.CurrentPage;
            tabs.CurrentPage = tabs.Children[1];
            var page = (ShowEpisodesPage)Visible;
            // ItemsSource stays null until the page fills it, so the test polls.
            Until(() => List(page).ItemsSource != null);
            return page;
        }

        /// <summary>
        /// Follows a show the way the Follow command stores it.
        /// </summary>
        public static Models.TvShow.Show Follow(int id)
        {
            // Blocking on Result is possible because Start removed the synchronization context.
            var show = WsData.GetShow(id).Result;
            SqlHelper.SaveShow(show);
            SqlHelper.SyncEpisodesAsync(show.idLocal, WsData.GetEpisodes(id).Result).Wait();
            LocalData.UpdateTvShowDataAsync(show.idLocal).Wait();
            // Marks these tabs stale so they reload the new show when they next appear.
            MainViewModel.ToUpdate = CalendarViewModel.ToUpdate = WhatToSeeViewModel.ToUpdate = true;
            return LocalData.GetTvShowFromLocalId(show.idLocal);
        }
    }
}
