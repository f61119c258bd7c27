/*
 * Exercises the app's data rules and guards against harmless user mistakes through a shared test
 * host. Each test calls Start first and then drives the app through host helpers such as Follow,
 * OpenEpisodes, Toolbar, Tap and Answer, or through the data layer directly. Assertions read back
 * local storage via LocalData and SqlHelper, the service via WsData and WsHelper, and global state
 * on Settings, Logic and the view models' ToUpdate flags. Connectivity.NetworkAccess is switched
 * inside tests to drive the offline paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TvSeriesBook.Cells;
using TvSeriesBook.Controls;
using TvSeriesBook.Helper;
using TvSeriesBook.Helpers;
using TvSeriesBook.Models.TvShow;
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
    /// The rules the jobs rest on, and the user's harmless mistakes.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Marking show 4 preferred puts it first, ahead of shows 1 and 2.
        /// </summary>
        [Fact]
        public void LocalData_PutsPreferredShowsFirstAndHidesCompletedOnes()
        {
            Start();
            Follow(1);
            var clock = Follow(2);
            var bakers = Follow(4);
            bakers.isPreferred = true;
            SqlHelper.SaveShow(bakers);
            var episodes = LocalData.GetEpisodes(clock.idLocal);
            episodes.ForEach(e => e.Visto = true);
            SqlHelper.Sfdb.UpdateAll(episodes);
            // The summary is recomputed here after every episode of show 2 is marked seen, so the
            // NotFinished filter on the next lines can drop it.
            LocalData.UpdateTvShowDataAsync(clock.idLocal).Wait();

            Assert.Equal(new[] { "Backyard Bakers", "Harbor Lights", "The Clockmaker's Daughter" }, LocalData.GetTvShows(FilterOption.All).Select(s => s.name));
            Assert.Equal(new[] { "Backyard Bakers", "Harbor Lights" }, LocalData.GetTvShows(FilterOption.NotFinished).Select(s => s.name));
        }

        /// <summary>
        /// Classifies each added episode by its airdate against today.
        /// </summary>
        [Fact]
        public void LocalData_SplitsEpisodesAtTodayAndKeepsTheNextAirDate()
        {
            Start();
            var show = Follow(4);
            // 901 airs today with an airstamp of now, 902 airs tomorrow, 903 has no airdate and
            // 904 aired yesterday.
            SqlHelper.SyncEpisodes(show.idLocal, new List<Episode>
            {
                new Episode { id = 901, season = 3, number = 1, airdate = DateTime.Today, airstamp = DateTime.Now },
                new Episode { id = 902, season = 3, number = 2, airdate = DateTime.Today.AddDays(1), airstamp = DateTime.Now.AddDays(1) },
                new Episode { id = 903, season = 3, number = 3 },
                new Episode { id = 904, season = 3, number = 4, airdate = DateTime.Today.AddDays(-1) }
            });
            LocalData.UpdateTvShowDataAsync(show.idLocal).Wait();

            // Only 902 lies ahead; 903, with no date, is neither future nor aired.
            Assert.Equal(new[] { 902 }, LocalData.GetFutureEpisodes().Select(e => e.id));
            Assert.Equal(new[] { 401, 402, 403, 404, 901, 904 }, LocalData.GetAiredToSeeEpisodes().Select(e => e.id).OrderBy(i => i));
            var stored = LocalData.GetTvShowFromLocalId(show.idLocal);
            // The four original episodes 401 to 404 plus the four synced ones give 8, so 903 still
            // counts toward the total.
            Assert.Equal(8, stored.tmp_total);
            Assert.Equal(DateTime.Today.AddDays(1), stored.tmp_nextairdate);
        }

        /// <summary>
        /// Sync must update existing rows in place, add new ones, and keep local-only state.
        /// </summary>
        [Fact]
        public void SqlHelper_SyncAddsNewEpisodesAndUpdatesChangedOnesKeepingTheSeenState()
        {
            Start();
            var show = Follow(1);
            // At follow time the genres are stored without spaces; after SyncSerie they are joined
            // with ", ", as asserted below.
            Assert.Equal("Drama,Mystery", show.mygenres);
            var seen = LocalData.GetEpisodes(show.idLocal).Single(e => e.id == 101);
            seen.Visto = true;
            SqlHelper.Sfdb.Update(seen);
            var remote = WsData.GetEpisodes(1).Result;
            remote.Single(e => e.id == 101).name = "Renamed";
            remote.Add(new Episode { id = 107, season = 3, number = 3, name = "New" });
            var remoteShow = WsData.GetShow(1).Result;
            remoteShow.genres.Add("Thriller");

            SqlHelper.SyncEpisodes(show.idLocal, remote);
            SqlHelper.SyncSerie(show.idLocal, remoteShow);

            var episodes = LocalData.GetEpisodes(show.idLocal);
            // The six original episodes 101 to 106 plus the new 107 make 7.
            Assert.Equal(7, episodes.Count);
            var renamed = episodes.Single(e => e.id == 101);
            // The renamed row keeps its local key and its seen flag, so sync updated it rather
            // than replacing it.
            Assert.Equal(("Renamed", true, seen.IdLocal), (renamed.name, renamed.Visto, renamed.IdLocal));
            Assert.False(episodes.Single(e => e.id == 107).Visto);
            Assert.Equal("Drama, Mystery, Thriller", LocalData.GetTvShowFromLocalId(show.idLocal).mygenres);
        }

        [Fact]
        public void WsData_ReadsTheServiceAndGivesNothingForUnknownInput()
        {
            Start();

            Assert.Null(WsData.GetShow(999).Result);
            Assert.Null(WsData.GetEpisodes(999).Result);
            Assert.Empty(WsData.GetTvSeriesList("").Result);
            // Catalogue pages 0, 1 and 2 hold 4, 1 and 0 shows, so the full catalogue is 5
            // entries, the count checked after the reload test further down.
            Assert.Equal(new[] { 4, 1, 0 }, new[] { 0, 1, 2 }.Select(p => WsData.GetAllTvSeriesList(p).Result.Count));
            Assert.Contains(260, WsData.GetUpdatedShows().Result.Keys);
            Assert.Contains("Mara Ellison", WsData.GetCast(1).Result.Select(c => c.person.name));
            Assert.Equal("Nell Harrow", WsData.GetSeriePerActor(1001).Result[0]._embedded.character.name);
        }

        /// <summary>
        /// After an offline call, the server stays marked unreachable.
        /// </summary>
        [Fact]
        public void WsHelper_OfflineMakesTheServerUnreachableUntilTheAppRestarts()
        {
            Start();
            Connectivity.NetworkAccess = NetworkAccess.None;

            Assert.Null(WsData.GetShow(1).Result);
            Assert.Null(WsHelper.CallRestWs(WsConst.GetShow, WsHelper.TypeGet, "", 1).Result);
            Assert.False(MyController.IsServerReachable);
            Connectivity.NetworkAccess = NetworkAccess.Internet;
            // Restoring network access within the same run does not clear the unreachable state,
            // so the call still returns null.
            Assert.Null(WsHelper.CallRestWs(WsConst.GetShow, WsHelper.TypeGet, "", 1).Result);
        }

        [Fact]
        public void Logic_InterstitialAtMostOnceInThreeMinutesAndNeverWhenPurchased()
        {
            Start();
            Settings.IapPurchased = true;
            // A purchase suppresses every one of 300 calls.
            Assert.DoesNotContain(true, Enumerable.Range(0, 300).Select(_ => Logic.ShouldShowInterstitial()));

            Settings.IapPurchased = false;
            // A thousand back-to-back calls all fall inside one three-minute window, so at most
            // one may return true.
            Assert.True(Enumerable.Range(0, 1000).Count(_ => Logic.ShouldShowInterstitial()) <= 1);
        }

        [Fact]
        public void Logic_BannerAndRatingPromptWaitAfterAClickOrAnAnswer()
        {
            Start();
            Assert.True(Logic.ShouldShowAdmob());
            // A fresh start shows the banner but not the rating prompt.
            Assert.False(Logic.ShouldShowRating());

            // A click 59 minutes ago still blocks the banner; one 61 minutes ago no longer does.
            Settings.LastTimeAdsClicked = DateTime.Now.AddMinutes(-59);
            Assert.False(Logic.ShouldShowAdmob());
            Settings.LastTimeAdsClicked = DateTime.Now.AddMinutes(-61);
            Assert.True(Logic.ShouldShowAdmob());

            // Answering "not now" on the rating card in the first tab blocks the prompt until the
            // stored time is moved back past 25 hours.
            Tap(Find<AskRating>(App.TabPage.Children[0]), AppResources.NotNow);
            Assert.False(Logic.CanShowRateUs());
            Settings.LastTimeRateShowed = DateTime.Now.AddHours(-25);
            Assert.True(Logic.CanShowRateUs());
            // Without network, neither the rating prompt nor the banner may show.
            Connectivity.NetworkAccess = NetworkAccess.None;
            Assert.False(Logic.CanShowRateUs() || Logic.ShouldShowAdmob());
        }

        [Fact]
        public void Episodes_SortIsSavedAndOnlyToSeeHidesSeenEpisodes()
        {
            Start();
            var show = Follow(1);
            var page = OpenEpisodes();
            var episodes = (ShowEpisodesViewModel)page.BindingContext;

            // Sorting once leaves SortAscending false, so episodes come newest first: 106 down to
            // 101.
            Toolbar(page, "Sort");

            Assert.False(Settings.SortAscending);
            Assert.Equal(new[] { 106, 105, 104, 103, 102, 101 }, episodes.EpisodesGrouped.SelectMany(g => g).Select(e => e.id));
            var seen = LocalData.GetEpisodes(show.idLocal).Single(e => e.id == 104);
            seen.Visto = true;
            SqlHelper.Sfdb.Update(seen);
            Settings.ShowOnlyToSee = true;
            episodes.ReloadEpisodes();
            // With only unseen episodes shown, the three groups keep their descending order and
            // the seen 104 drops out.
            Assert.Equal(new[] { "3", "2", "1" }, episodes.EpisodesGrouped.Select(g => g.Key));
            Assert.DoesNotContain(104, episodes.EpisodesGrouped.SelectMany(g => g).Select(e => e.id));
        }

        [Fact]
        public void Episodes_SyncAlertsWhenOfflineAndOtherwiseDownloadsTheEpisodes()
        {
            Start();
            var show = Follow(1);
            var page = OpenEpisodes();
            // Deleting 106 leaves 5 local episodes, so a successful sync can be seen as the count
            // going back to 6.
            SqlHelper.Sfdb.Delete(LocalData.GetEpisodes(show.idLocal).Single(e => e.id == 106));
            LocalData.UpdateTvShowDataAsync(show.idLocal).Wait();

            Connectivity.NetworkAccess = NetworkAccess.None;
            Toolbar(page, "Sync");
            Until(() => Output.Contains("[alert] Attention: Connection not available. Try again"));
            // The offline sync only alerts; the count stays at 5.
            Assert.Equal(5, LocalData.GetTotalEpisodes(show.idLocal));

            Connectivity.NetworkAccess = NetworkAccess.Internet;
            Toolbar(page, "Sync");
            Until(() => InfoPerSerieViewModel.ToUpdate);
            Assert.Equal(6, LocalData.GetTvShowFromLocalId(show.idLocal).tmp_total);

            // Id 999 is unknown to the service, so this sync fails with the same message while
            // online; Split giving 3 parts means two occurrences in total.
            show.id = 999;
            SqlHelper.Sfdb.Update(show);
            Phone.Platform.Back();
            MainViewModel.ToUpdate = true;
            Toolbar(OpenEpisodes(), "Sync");
            Until(() => Output.Split("Connection not available").Length == 3);
        }

        /// <summary>
        /// The settings page must return to the page it was opened from and apply its changes.
        /// </summary>
        [Fact]
        public void Settings_OpenFromTheEpisodesPageAndReloadTheCatalogue()
        {
            Start();
            Follow(1);
            var page = OpenEpisodes();
            Toolbar(page, "Settings");
            var settings = (SettingPage)Nav.CurrentPage;
            SwitchOf(settings, AppResources.ShowOnlyEpisodesToSee).IsToggled = true;
            Toolbar(settings, AppResources.Confirm);
            Assert.True(Settings.ShowOnlyToSee);
            Assert.IsType<ShowEpisodesTabPage>(Nav.CurrentPage);

            Phone.Platform.Back();
            Toolbar(App.TabPage, "Settings");
            // Cleared first so the final assertion proves the reload set it again.
            SearchSeriesViewModel.ToUpdate = false;
            Tap((Page)Nav.CurrentPage, "Reload");
            Until(() => Settings.LastListRefresh > DateTime.MinValue);
            System.Threading.Thread.Sleep(100); // the reload notes it is done just after the date
            Toolbar((Page)Nav.CurrentPage, AppResources.Confirm);

            // The reload stores all 5 catalogue entries from the paged service.
            Assert.Equal(5, SqlHelper.Sfdb.Table<ShowMini>().Count());
            Assert.True(SearchSeriesViewModel.ToUpdate);
        }

        /// <summary>
        /// Declining a confirmation or searching with an empty query leaves everything unchanged.
        /// </summary>
        [Fact]
        public void Mistakes_DeclinedConfirmationsAndAnEmptySearchChangeNothing()
        {
            Start();
            Go(1);
            var search = (SearchSeriesViewModel)Visible.BindingContext;
            // Searching with an empty query leaves the result list null, matching the empty
            // service response for "".
            search.Search().Wait();
            Assert.Null(search.TvSeries);
            var show = Follow(1);
            var page = OpenEpisodes();
            var header = Phone.Platform.Items(List(page)).OfType<EpisodeHeaderCell>().First();

            // Each Answer("n") declines the confirmation raised by the action that follows it.
            Answer("n");
            Find<Switch>(header).IsToggled = true;
            // After the decline, the header switch flips back off, and no episode becomes seen, as
            // checked below.
            Assert.False(Find<Switch>(header).IsToggled);
            Answer("n");
            Tap(((TabbedPage)Nav.CurrentPage).Children[0], "UnFollow");

            // After the declined unfollow, the episodes page stays open and the single followed
            // show remains.
            Assert.IsType<ShowEpisodesTabPage>(Nav.CurrentPage);
            Assert.Single(LocalData.GetAllTvShows());
            Assert.DoesNotContain(LocalData.GetEpisodes(show.idLocal), e => e.Visto);
        }
    }
}
