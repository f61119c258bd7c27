/*
 * Shows the episodes of a followed show, read from the local store and grouped by season for a
 * grouped list. The sort direction lives in Settings.SortAscending; RightClick flips it and
 * regroups, and the same setting picks the sort icon. When the page appears it subscribes to
 * "RefreshListView" messages from view cells and loads the episodes. An empty local list triggers
 * Sync, which fetches the show and its episodes from the web service, stores them, re-reads them
 * and flags other view models to refresh. Unfollow deletes the show locally after confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TvSeriesBook.Helper;
using TvSeriesBook.Helpers;
using TvSeriesBook.Models.TvShow;
using static TvSeriesBook.Pages.Enums;
using TvSeriesBook.Views;
using Xamarin.Forms;

namespace TvSeriesBook.ViewModels
{
    public class ShowEpisodesViewModel : BaseViewModel
    {
        public Show Show { get; set; }

        private List<Episode> _episodes;
        private System.Collections.ObjectModel.ObservableCollection<Grouping<string, Episode>> _episodesGrouped;
        private string _sortIcon;

        public System.Collections.ObjectModel.ObservableCollection<Grouping<string, Episode>> EpisodesGrouped
        {
            get => _episodesGrouped;
            set
            {
                _episodesGrouped = value;
                OnPropertyChanged("EpisodesGrouped");
            }
        }

        public List<Episode> Episodes
        {
            get => _episodes;
            set
            {
                _episodes = value;
                OnPropertyChanged("Episodes");
            }
        }

        public string SortIcon
        {
            get => _sortIcon;
            set
            {
                _sortIcon = value;
                OnPropertyChanged("SortIcon");
            }
        }

        public Command SyncCommand { get; protected set; }
        public Command UnfollowCommand { get; protected set; }
        public Command GoToCastCommand { get; protected set; }
        public Command SettingCommand { get; set; }

        public ShowEpisodesViewModel(Show show)
        {
            Show = show;
            SortIcon = Settings.SortAscending ? "sortby.png" : "sortbyd.png";
            // Each command can run only while IsBusy is false; ResetCommand below makes all four
            // re-evaluate that check.
            SyncCommand = new Command(Sync, () => !IsBusy);
            UnfollowCommand = new Command(Unfollow, () => !IsBusy);
            GoToCastCommand = new Command(GoToCast, () => !IsBusy);
            SettingCommand = new Command(Setting, () => !IsBusy);
        }

        private async void GoToCast()
        {
            IsBusy = true;

            await PushAsync(PageFactory.GetCastPage(Show));
            IsBusy = false;
        }

        public override void ResetCommand()
        {
            base.ResetCommand();
            SyncCommand.ChangeCanExecute();
            UnfollowCommand.ChangeCanExecute();
            GoToCastCommand.ChangeCanExecute();
            SettingCommand.ChangeCanExecute();
        }

        private async void Unfollow()
        {
            IsBusy = true;

            // IsBusy is cleared at the end whether or not the user confirms; the other view models
            // are flagged and the page popped only after the local delete finishes.
            if (await DialogHelper.ShowConfirmAsync("Are you sure?", "Do you want to unfollow this Series?", "Yes", "No"))
            {
                DialogHelper.ShowLoading();
                await LocalData.RemoveSerieAndEpisodesAsync(Show.idLocal);
                DialogHelper.HideLoading();

                MainViewModel.ToUpdate = true;
                CalendarViewModel.ToUpdate = true;
                WhatToSeeViewModel.ToUpdate = true;

                PopAsync();
            }

            IsBusy = false;
        }

        private async void Sync()
        {
            // Connectivity is checked before the loading indicator is shown, so this early exit
            // has nothing to hide.
            var isConnected = Logic.IsConnected();
            if (!isConnected)
            {
                await DialogHelper.ShowAlertAsync("Attention", "Connection not available. Try again", "Ok");
                return;
            }

            DialogHelper.ShowLoading();

            var showData = await WsData.GetShow(Show.id);
            if (showData == null)
            {
                DialogHelper.HideLoading();
                await DialogHelper.ShowAlertAsync("Attention", "Connection not available. Try again", "Ok");
                return;
            }
            // The show row is synced before the episodes, and UpdateTvShowDataAsync runs after
            // both, all keyed by the local id.
            SqlHelper.SyncSerie(Show.idLocal, showData);

            var episodesData = await WsData.GetEpisodes(Show.id);
            SqlHelper.SyncEpisodes(Show.idLocal, episodesData);
            await LocalData.UpdateTvShowDataAsync(Show.idLocal);

            // Episodes are re-read from the local store instead of taken from the web response,
            // then grouped right here; Sync does not call LoadEpisodes, so an empty result cannot
            // loop back into another Sync.
            Episodes = LocalData.GetEpisodes(Show.idLocal);

            InfoPerSerieViewModel.ToUpdate = true;
            MainViewModel.ToUpdate = true;
            CalendarViewModel.ToUpdate = true;
            WhatToSeeViewModel.ToUpdate = true;
            GroupEpisodes();

            DialogHelper.HideLoading();
        }

        private void Setting()
        {
            // Calls the base RightClick, not this class's override, so opening settings does not
            // flip the sort order.
            base.RightClick();
            PushAsync(PageFactory.GetSettingPage(SettingType.Episodes));
            IsBusy = false;
        }

        public override void RightClick()
        {
            base.RightClick();

            // The stored direction is flipped first, so both the icon and GroupEpisodes read the
            // new value.
            Settings.SortAscending = !Settings.SortAscending;
            SortIcon = Settings.SortAscending ? "sortby.png" : "sortbyd.png";
            GroupEpisodes();
            IsBusy = false;
        }

        private void GroupEpisodes()
        {
            // The filter reads as (not seen and ShowOnlyToSee) or not ShowOnlyToSee: with
            // ShowOnlyToSee on, only unseen episodes remain, otherwise all do. GroupBy keeps keys
            // in order of first appearance and each group's items in source order, so groups
            // follow the sort; e.g. seasons 1 and 2 with episodes 1 to 3, descending, give group
            // "2" (3, 2, 1) then group "1" (3, 2, 1). Keys are the season number as a string.
            if (Settings.SortAscending)
            {
                var sortedEpisodes = Episodes
                    .Where(episode => episode.Visto == false && Settings.ShowOnlyToSee || Settings.ShowOnlyToSee == false)
                    .OrderBy(episode => episode.season)
                    .ThenBy(episode => episode.number)
                    .GroupBy(episode => episode.season)
                    .Select(episodeGroup => new Grouping<string, Episode>(episodeGroup.Key.ToString(), episodeGroup));
                EpisodesGrouped = new System.Collections.ObjectModel.ObservableCollection<Grouping<string, Episode>>(sortedEpisodes);
            }
            else
            {
                var sortedEpisodes = Episodes
                    .Where(episode => episode.Visto == false && Settings.ShowOnlyToSee || Settings.ShowOnlyToSee == false)
                    .OrderByDescending(episode => episode.season)
                    .ThenByDescending(episode => episode.number)
                    .GroupBy(episode => episode.season)
                    .Select(episodeGroup => new Grouping<string, Episode>(episodeGroup.Key.ToString(), episodeGroup));
                EpisodesGrouped = new System.Collections.ObjectModel.ObservableCollection<Grouping<string, Episode>>(sortedEpisodes);
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The subscription is removed in OnDisappearing, so these messages reload the list
            // only while the page is shown.
            MessagingCenter.Subscribe<ViewCell>(this, "RefreshListView", sender =>
            {
                LoadEpisodes();
            });
            // The first load is queued on the UI thread, so the page can render before the episodes
            // are read.
            Device.BeginInvokeOnMainThread(() =>
            {
                DialogHelper.ShowLoading();
                LoadEpisodes();
                DialogHelper.HideLoading();
            });
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<ViewCell>(this, "RefreshListView");
        }

        void LoadEpisodes()
        {
            Episodes = LocalData.GetEpisodes(Show.idLocal);

            // An empty local list is treated as not yet downloaded and handed to Sync, which does
            // its own grouping.
            if (Episodes.Count == 0)
            {
                Sync();
                return;
            }

            GroupEpisodes();

            DialogHelper.HideLoading();
        }

        /// <summary>
        /// Public entry point that wraps a load in the loading indicator.
        /// </summary>
        public void ReloadEpisodes()
        {
            DialogHelper.ShowLoading();
            LoadEpisodes();
            DialogHelper.HideLoading();
        }
    }
}
