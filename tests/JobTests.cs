/*
 * Drives the app's jobs end to end as a user would, through the Host helpers: each test calls
 * Start, then taps controls, switches tabs, selects list rows and answers confirmations in advance
 * with Answer. Results are read back from pages, view models, stored Settings, the local database
 * (LocalData, SqlHelper) and the Output text that the console dialogs, ads and launcher write.
 * Shows are picked by their ids in the TVmaze data that TvMazeService serves, and the assertions
 * tie id 1 to Harbor Lights. Results that arrive after an action are checked with Until.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using MarcTron.Plugin;
using MarcTron.Plugin.Controls;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfAutoComplete.XForms;
using TvSeriesBook.Cells;
using TvSeriesBook.Controls;
using TvSeriesBook.Helper;
using TvSeriesBook.Helpers;
using TvSeriesBook.Models.TvShow;
using TvSeriesBook.TemplateViews;
using TvSeriesBook.ViewModels;
using TvSeriesBook.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static TvSeriesBook.Pages.Enums;
using static TvSeriesBook.Tests.Host;

namespace TvSeriesBook.Tests
{
    /// <summary>
    /// One test a job of the app, each driven as a user would.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void Start_ShowsTheTabsAndStoresTheConsentAnswer()
        {
            // firstStart: true is what brings up the consent popup checked below.
            Start(firstStart: true);

            // The four tabs come in this order, and later tests reach them by index through Go: 1
            // is Search, 2 is What to see and 3 is Upcoming.
            Assert.Equal(new[] { "Tv Series", "Search", "What to see", "Upcoming" }, App.TabPage.Children.Select(p => p.Title));
            Assert.Same(App.TabPage, Nav.RootPage);
            Assert.Equal(new[] { "Settings", "Info" }, App.TabPage.ToolbarItems.Select(i => i.Text));
            Assert.Contains("[appcenter] started: Analytics, Crashes", Output);
            var consent = Assert.IsType<MyPopupPage>(PopupNavigation.Instance.PopupStack.Single());
            Assert.Contains(AppResources.Consent1, All(consent).OfType<Label>().Select(l => l.Text));

            // Declining is stored as 0 and turns personalized ads off in the ads plugin, and the
            // popup closes itself.
            Tap(consent, AppResources.ConsentNo);

            Assert.Equal(0, Settings.UsePersonalizedAds);
            Assert.False(CrossMTAdmob.Current.UserPersonalizedAds);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            // No consent popup comes back after Restart, so the stored answer is read on the next
            // start.
            Restart();
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void MySeries_ListsFollowedShowsInTheChosenLayoutAndOpensOne()
        {
            Start();
            Follow(4);
            Follow(1);
            // Settings are changed directly rather than through the settings page, and both
            // MainViewModel flags are raised by hand before Reappear; the assertions below expect
            // the list to be rebuilt with the new values.
            Settings.LayoutSetting = LayoutOption.Big;
            Settings.AddLocalSearch = true;
            MainViewModel.ToUpdate = MainViewModel.NeedToReset = true;
            Reappear();

            Assert.Equal(new[] { "Backyard Bakers", "Harbor Lights" }, MyShows().Select(s => s.name));
            Assert.IsType<LargeSeriesCell>(Phone.Platform.Items(List(App.TabPage.Children[0]))[0]);
            // Upper-case HARB still finds Harbor Lights, so the local search ignores case.
            Find<SearchBar>(App.TabPage.Children[0]).Text = "HARB";
            Assert.Equal("Harbor Lights", MyShows().Single().name);

            // Selecting a row is enough to open the show: the page pushed is a two-tab page titled
            // with the show's name.
            List(App.TabPage.Children[0]).SelectedItem = MyShows()[0];

            var tabs = Assert.IsType<ShowEpisodesTabPage>(Nav.CurrentPage);
            Assert.Equal("Harbor Lights", tabs.Title);
            Assert.Equal(new[] { "Show", "Episodes" }, tabs.Children.Select(p => p.Title));
        }

        [Fact]
        public void Search_FindsShowsWithTheirRatingAndSuggestsFromTheCatalogue()
        {
            Start();
            // Saved so the local catalogue has an entry for id 3 to suggest when "orb" is typed
            // below.
            SqlHelper.SaveShowMini(new ShowMini { id = 3, name = "Quiet Orbit" }, new List<ShowMini>());
            Go(1);
            var page = (SearchSeriesPage)Visible;
            var box = Find<SfAutoComplete>(page);

            box.Text = "or";
            Tap(page, "Search");

            // Three shows match "or". The ratings are sorted before comparing, so the order of
            // results doesn't matter; the digits of 7.1 and 7.8 sort before the letter n, so
            // "Rating not available" comes last.
            Until(() => List(page).ItemsSource is List<TvShowRoot> found && found.Count == 3);
            var ratings = Phone.Platform.Items(List(page)).Select(v => Find<Label>(v, l => l.Text.StartsWith("Rating")).Text);
            Assert.Equal(new[] { "Rating 7.1", "Rating 7.8", "Rating not available" }, ratings.OrderBy(r => r));

            // Typing "orb" must leave exactly one suggestion. Picking it sets the text and raises
            // SelectionChanged in the SfAutoComplete under stubs, after which a single show is
            // listed.
            box.Text = "orb";
            box.SelectedItem = box.FilteredItems.Single();
            Until(() => ((List<TvShowRoot>)List(page).ItemsSource).Count == 1);
            List(page).SelectedItem = ((List<TvShowRoot>)List(page).ItemsSource)[0];

            var show = Assert.IsType<ShowPage>(Nav.CurrentPage);
            // Episode 303 must become the next episode of the chosen show once the page has
            // loaded.
            Until(() => ((ShowViewModel)show.BindingContext).NextEpisode?.id == 303);
        }

        [Fact]
        public void ShowPage_ShowsTheDetailsAndFollowAddsTheShowToMySeries()
        {
            Start();
            Go(1);
            // Searches through the view model instead of the UI; Wait blocks until TvSeries is
            // filled, so a show can be picked on the next line.
            var search = (SearchSeriesViewModel)Visible.BindingContext;
            search.Filter = "harbor";
            search.Search().Wait();
            search.SelectedShow = search.TvSeries[0];
            search.SelectionChangedCommand.Execute(null);
            var page = Assert.IsType<ShowPage>(Nav.CurrentPage);
            var show = (ShowViewModel)page.BindingContext;
            // The page fills its previous and next episodes after it opens, so both are waited for
            // before the checks.
            Until(() => show.NextEpisode != null && show.PrevEpisode != null);

            Assert.Equal("Harbor Lights", page.Title);
            Assert.Equal("Genres: Drama,Mystery", show.Genres);
            Assert.Equal(new[] { 104, 105 }, new[] { show.PrevEpisode.id, show.NextEpisode.id });
            // Tapping the round image opens an ImagePageView popup, which is popped so the popup
            // stack is empty again before Follow is tapped.
            Tap(Find<CircleText3>(page));
            Assert.IsType<ImagePageView>(PopupNavigation.Instance.PopupStack.Single().Content);
            PopupNavigation.Instance.PopAsync().Wait();

            // The console ConfirmAsync reads one line and takes y as Yes, so the answer has to be
            // given before the tap that asks.
            Answer("y");
            Tap(page, "Follow");

            // Following returns to the tabs with My series selected. It saves the show with its
            // six episodes, counted both in the episode table and in tmp_total, and it clears the
            // search text.
            Until(() => Nav.CurrentPage == App.TabPage && MyShows().Count == 1);
            Assert.Same(App.TabPage.Children[0], App.TabPage.CurrentPage);
            var saved = MyShows()[0];
            Assert.Equal(6, LocalData.GetTotalEpisodes(saved.idLocal));
            Assert.Equal(6, saved.tmp_total);
            Assert.Equal("", search.Filter);

            // With no network, picking the same show only raises the alert and stays on the root,
            // leaving one page on the stack.
            Connectivity.NetworkAccess = NetworkAccess.None;
            search.SelectedShow = search.TvSeries[0];
            search.SelectionChangedCommand.Execute(null);
            Until(() => Output.Contains("[alert] Attention: Connection not available. Try again") && Nav.Navigation.NavigationStack.Count == 1);
        }

        [Fact]
        public void Cast_OpensAnActorsShowsAndOneOfThem()
        {
            Start();
            Follow(1);
            Reappear();
            List(App.TabPage.Children[0]).SelectedItem = MyShows()[0];
            var info = (InfoPerSeriePage)Visible;

            // The first frame on the info page that has a gesture recognizer opens the cast.
            Tap(Find<Frame>(info, f => f.GestureRecognizers.Count > 0));
            var cast = Assert.IsType<CastPage>(Nav.CurrentPage);
            Until(() => List(cast).ItemsSource != null);
            Assert.Equal("Harbor Lights cast", cast.Title);
            // Person 1001 is expected to be Mara Ellison, whose credits embed two shows in this
            // order; picking the second opens its own ShowPage.
            List(cast).SelectedItem = ((List<CastRoot>)List(cast).ItemsSource).First(c => c.person.id == 1001);

            var actor = Assert.IsType<SeriePerActorPage>(Nav.CurrentPage);
            Assert.Equal("Mara Ellison", actor.Title);
            Until(() => List(actor).ItemsSource != null);
            var credits = (List<SeriePerActor>)List(actor).ItemsSource;
            Assert.Equal(new[] { "Harbor Lights", "Northern Static" }, credits.Select(c => c._embedded.show.name));
            List(actor).SelectedItem = credits[1];

            var show = Assert.IsType<ShowPage>(Nav.CurrentPage);
            Until(() => ((ShowViewModel)show.BindingContext).NextEpisode?.id == 2604);
            Assert.Equal("Northern Static", show.Title);
        }

        [Fact]
        public void ShowInfo_UnfollowRemovesTheShowAndItsEpisodes()
        {
            Start();
            var show = Follow(1);
            // Stores a made-up status, so seeing Running after Sync proves that the sync rewrote
            // the stored show.
            show.status = "Stale";
            SqlHelper.Sfdb.Update(show);
            Reappear();
            List(App.TabPage.Children[0]).SelectedItem = MyShows()[0];
            var info = (InfoPerSeriePage)Visible;
            Assert.Contains("Genre Drama,Mystery", All(info).OfType<Label>().Select(l => l.Text));
            var tabs = (TabbedPage)Nav.CurrentPage;
            tabs.CurrentPage = tabs.Children[1];
            // Sync runs from the episodes tab. The info page is flagged through
            // InfoPerSerieViewModel.ToUpdate and shows the fresh status once it is the current tab
            // again.
            Toolbar(tabs.Children[1], "Sync");
            Until(() => InfoPerSerieViewModel.ToUpdate);
            tabs.CurrentPage = info;
            Assert.Contains("Status Running", All(info).OfType<Label>().Select(l => l.Text));

            // Confirms the unfollow in advance; afterwards neither the show nor its episodes
            // remain stored, and My series is empty.
            Answer("y");
            Tap(info, "UnFollow");

            Until(() => Nav.CurrentPage == App.TabPage);
            Assert.Empty(LocalData.GetAllTvShows());
            Assert.Equal(0, LocalData.GetTotalEpisodes(show.idLocal));
            Assert.Empty(MyShows());
        }

        [Fact]
        public void Episodes_SeasonAndEpisodeSwitchesMarkEpisodesSeen()
        {
            Start();
            var show = Follow(1);
            var page = OpenEpisodes();
            var views = Phone.Platform.Items(List(page));
            // The season headers are 1 to 3, and the switch on the last season's header is
            // expected to be hidden.
            Assert.Equal(new[] { "1", "2", "3" }, views.OfType<EpisodeHeaderCell>().Select(h => ((Grouping<string, Episode>)h.BindingContext).Key));
            Assert.False(Find<Switch>(views.OfType<EpisodeHeaderCell>().Last()).IsVisible);

            var episodes = (ShowEpisodesViewModel)page.BindingContext;
            // Starts at 0, which no managed thread id has. The check below therefore fails if no
            // PropertyChanged fires when the tab is shown again, and it passes only if the last
            // event ran on the test's own thread.
            var loadedOn = 0;
            episodes.PropertyChanged += (sender, e) => loadedOn = Environment.CurrentManagedThreadId;
            var tabs = (TabbedPage)Nav.CurrentPage;
            tabs.CurrentPage = tabs.Children[0];
            tabs.CurrentPage = page;
            Assert.Equal(Environment.CurrentManagedThreadId, loadedOn);
            var shown = episodes.EpisodesGrouped;
            Answer("y");
            // Turning on the first season's switch marks that whole season seen, which tmp_seen
            // counts as 2.
            Find<Switch>(views.OfType<EpisodeHeaderCell>().First()).IsToggled = true;
            Until(() => episodes.EpisodesGrouped != shown);
            Assert.Equal(2, LocalData.GetTvShowFromLocalId(show.idLocal).tmp_seen);
            // The cells are read again because the grouped list was replaced. Switching episode
            // 103 brings tmp_seen to 3, with 101 to 103 seen, and flags My series for an update.
            var episode = Phone.Platform.Items(List(page)).OfType<EpisodeCell>().First(c => ((Episode)c.BindingContext).id == 103);
            shown = episodes.EpisodesGrouped;
            Find<Switch>(episode).IsToggled = true;

            Until(() => episodes.EpisodesGrouped != shown);
            Assert.Equal(3, LocalData.GetTvShowFromLocalId(show.idLocal).tmp_seen);
            Assert.Equal(new[] { 101, 102, 103 }, LocalData.GetEpisodes(show.idLocal).Where(e => e.Visto).Select(e => e.id));
            Assert.True(MainViewModel.ToUpdate);
        }

        [Fact]
        public void WhatToSee_CollapsesAShowAndMarksAnEpisodeSeen()
        {
            Start();
            var show = Follow(1);
            // With AskConfirmation on, marking an episode asks first, which is why Answer comes
            // before the switch.
            Settings.AskConfirmation = true;
            Go(2);
            var page = (WhatToSeePage)Visible;
            var groups = ((WhatToSeeViewModel)page.BindingContext);
            Assert.Equal(4, groups.EpisodesGrouped.Single().Count);

            // Tapping the show's header collapses it: its group empties and IsCollapsed is stored.
            // A second tap expands it again.
            Tap(Phone.Platform.Items(List(page)).OfType<ToWatchHeaderCell>().Single().Content);
            Assert.Empty(groups.EpisodesGrouped.Single());
            Assert.True(LocalData.GetTvShowFromLocalId(show.idLocal).IsCollapsed);
            Tap(Phone.Platform.Items(List(page)).OfType<ToWatchHeaderCell>().Single().Content);
            var cell = Phone.Platform.Items(List(page)).OfType<WhatToSeeCell>().First();
            Answer("y");
            Find<Switch>(cell).IsToggled = true;

            // The four unseen episodes become three once the first is marked seen.
            Until(() => groups.EpisodesGrouped.Single().Count == 3);
            Assert.Single(LocalData.GetEpisodes(show.idLocal), e => e.Visto);
            // The round image in a cell opens that episode in a popup.
            Tap(Find<CircleText3>(Phone.Platform.Items(List(page)).OfType<WhatToSeeCell>().First()));
            Assert.IsType<EpisodeView>(PopupNavigation.Instance.PopupStack.Single().Content);
        }

        [Fact]
        public void Upcoming_GroupsFutureEpisodesByAirDate()
        {
            Start();
            Follow(1);
            Follow(3);
            var page = (CalendarPage)App.TabPage.Children[3];
            var calendar = (CalendarViewModel)page.BindingContext;
            var loadedOn = 0;
            calendar.PropertyChanged += (sender, e) => loadedOn = Environment.CurrentManagedThreadId;
            Go(3);
            // As in the episodes test, a value of 0 would mean no PropertyChanged fired when the
            // tab was shown.
            Assert.Equal(Environment.CurrentManagedThreadId, loadedOn);

            // Comparing the keys with a sorted copy checks that the air-date groups come in
            // ascending order.
            Assert.Equal(calendar.EpisodesGrouped.Select(g => g.Key).OrderBy(d => d), calendar.EpisodesGrouped.Select(g => g.Key));
            // Only 105, 106 and 303 from the two followed shows are expected as upcoming; the ids
            // are sorted because the order inside the groups is not checked.
            Assert.Equal(new[] { 105, 106, 303 }, calendar.EpisodesGrouped.SelectMany(g => g).Select(e => e.id).OrderBy(i => i));
            var cell = Phone.Platform.Items(List(page)).OfType<CalendarCell>().First();
            var shown = LocalData.GetTvShowFromLocalId(((Episode)cell.BindingContext).ShowIdLocal).name;
            Assert.Contains(shown, All(cell).OfType<Label>().Select(l => l.Text));
            Tap(Find<CircleText3>(cell));
            Assert.IsType<EpisodeView>(PopupNavigation.Instance.PopupStack.Single().Content);
        }

        [Fact]
        public void Settings_ConfirmKeepsTheValuesAndBackRestoresThem()
        {
            Start();
            Toolbar(App.TabPage, "Settings");
            var page = (SettingPage)Nav.CurrentPage;
            // A SettingPage built for General gets a SettingViewModel as its binding context.
            Assert.IsType<SettingViewModel>(new SettingPage(SettingType.General, null).BindingContext);
            SwitchOf(page, AppResources.Big).IsToggled = true;
            Toolbar(page, AppResources.Confirm);

            Assert.Same(App.TabPage, Nav.CurrentPage);
            Assert.Equal(LayoutOption.Big, Settings.LayoutSetting);
            Toolbar(App.TabPage, "Settings");
            page = (SettingPage)Nav.CurrentPage;
            // The filter switch changes the setting at once, and going back without Confirm
            // restores All.
            SwitchOf(page, AppResources.HideCompleted).IsToggled = true;
            Assert.Equal(FilterOption.NotFinished, Settings.FilterSetting);
            Phone.Platform.Back();

            Assert.Same(App.TabPage, Nav.CurrentPage);
            Assert.Equal(FilterOption.All, Settings.FilterSetting);
            // Opened from the What to see tab, the settings page is expected to show the
            // ask-confirmation switch on.
            Go(2);
            Toolbar(App.TabPage, "Settings");
            Assert.True(SwitchOf((Page)Nav.CurrentPage, AppResources.AskConfirmation).IsToggled);
        }

        [Fact]
        public void About_ShowsTheAppTitle()
        {
            Start();

            Toolbar(App.TabPage, "Info");

            var about = Assert.IsType<AboutPage>(Nav.CurrentPage);
            Assert.Contains(MyController.AppTitle, All(about).OfType<Label>().Select(l => l.Text));
        }

        [Fact]
        public void Back_OnTheTabsAsksToPressAgainThenCloses()
        {
            Start();
            Thread.Sleep(700);

            // The first back is handled and shows the press-again toast; the second, straight
            // after, is not handled, which lets the app close.
            Assert.True(Phone.Platform.Back());
            Assert.Contains("[toast] " + AppResources.PressAgainToQuit, Output);
            Assert.False(Phone.Platform.Back());
        }

        [Fact]
        public void AdsAndRating_BannerHidesAfterAClickAndRateOpensTheStore()
        {
            Start();
            // Backdates the first installation by two days; after Reappear the main view model
            // allows both ads and the rating request.
            Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("FirstInstallationDate", DateTime.Now.AddDays(-2));
            Reappear();
            var main = (MainViewModel)App.TabPage.Children[0].BindingContext;
            Assert.True(main.CanShowAds);
            Assert.True(main.CanAskRating);

            // Raises the banner's AdsOpened as a click would. Together with the Rate tap, after
            // Reappear the ads are hidden, the vote is stored and the store page is opened through
            // the launcher.
            Find<MTAdView>(App.TabPage.Children[0]).OnAdsOpened();
            Tap(Find<AskRating>(App.TabPage.Children[0]), AppResources.Rate);
            Reappear();

            Assert.False(main.CanShowAds);
            Assert.True(Settings.HasVoted);
            Assert.False(main.CanAskRating);
            Assert.Contains("[launcher] open https://play.google.com/store/apps/details?id=com.torrara.tvseriestime", Output);
        }
    }
}
