/*
 * Loads aired unwatched episodes and the user's shows from LocalData, joins them and groups
 * episodes per show for a grouped list. Collapsed shows keep an empty group rather than being
 * removed. The static ToUpdate flag makes OnAppearing do a full reload, while ReloadEpisodes()
 * refreshes only episodes and reuses TvShow. GroupEpisodes must run before ShowHideGroups, because
 * it sets the query that ShowHideGroups reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TvSeriesBook.Helper;
using TvSeriesBook.Models.TvShow;
using System.Collections.ObjectModel;
using static TvSeriesBook.Pages.Enums;

namespace TvSeriesBook.ViewModels
{
    public class WhatToSeeViewModel : BaseViewModel
    {


        public List<Episode> Episodes;
        public List<Show> TvShow;

        private ObservableCollection<Grouping<int, Episode>> _episodesGrouped;
        public ObservableCollection<Grouping<int, Episode>> EpisodesGrouped { get { return _episodesGrouped; } set { _episodesGrouped = value; OnPropertyChanged("EpisodesGrouped"); } }

        /// <summary>
        /// Deferred LINQ query: each ToList re-runs it against the current Episodes and TvShow,
        /// building new Grouping objects.
        /// </summary>
        IEnumerable<Grouping<int, Episode>> sorted;
        private List<Grouping<int, Episode>> _lsorted;
        /// <summary>
        /// Show ids whose groups are shown empty.
        /// </summary>
        List<int> toHide;

        /// <summary>
        /// Static, so one flag is shared by every instance; whatever sets it true makes the next
        /// OnAppearing reload.
        /// </summary>
        public static bool ToUpdate = true;

        /// <summary>
        /// Relies on TvShow from an earlier full load, since the join in GroupEpisodes reads it.
        /// </summary>
        internal void ReloadEpisodes()
        {
            ToUpdate = false;
            DialogHelper.ShowLoading("", false);
            Episodes = LocalData.GetAiredToSeeEpisodes();
            // False because ShowHideGroups assigns EpisodesGrouped straight after.
            GroupEpisodes(false);
            ShowHideGroups();
            DialogHelper.HideLoading();
        }

        public WhatToSeeViewModel()
        {
            toHide = new List<int>();
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            if (ToUpdate)
            {
                ToUpdate = false;
                DialogHelper.ShowLoading("", false);
                Episodes = LocalData.GetAiredToSeeEpisodes();
                TvShow = LocalData.GetTvShows(FilterOption.All);
                GroupEpisodes(true);
                SelectShowsToHide();
                ShowHideGroups();
                DialogHelper.HideLoading();
            }
        }

        private void SelectShowsToHide()
        {
            // Rebuilt from the stored IsCollapsed values, so any toggle made through
            // ReloadEpisodes(int) is dropped.
            toHide.Clear();
            foreach (var show in TvShow)
            {
                if (show.IsCollapsed)
                    toHide.Add(show.idLocal);
            }
        }

        private void GroupEpisodes(bool setEpisodes = true)
        {
            // The inner join drops episodes whose show is not in TvShow. Grouping keeps the order
            // in which keys first appear, so groups follow show name, and episodes within a group
            // follow season then number: shows "B" (id 1) and "A" (id 2) give group 2 first.
            sorted =
                from episode in Episodes
                join show in TvShow on episode.ShowIdLocal equals show.idLocal
                orderby show.name, episode.season, episode.number
                group episode by episode.ShowIdLocal into episodeGroup
                select new Grouping<int, Episode>(episodeGroup.Key, episodeGroup);

            if (setEpisodes)
                EpisodesGrouped = new ObservableCollection<Grouping<int, Episode>>(sorted);
        }

        private void ShowHideGroups()
        {
            // Re-running the query refills groups cleared on a previous pass, so un-hiding a show
            // brings its episodes back.
            _lsorted = sorted.ToList();
            foreach (var group in _lsorted)
            {
                if (toHide.Contains(group.Key))
                    group.Clear();
            }
            EpisodesGrouped = new ObservableCollection<Grouping<int, Episode>>(_lsorted);
        }

        /// <summary>
        /// Flips one show between hidden and shown in memory only, then rebuilds the groups without
        /// reloading data.
        /// </summary>
        public void ReloadEpisodes(int idlocal)
        {

            DialogHelper.ShowLoading("", false);
            if (!toHide.Contains(idlocal))
                toHide.Add(idlocal);
            else
                toHide.Remove(idlocal);

            ShowHideGroups();
            DialogHelper.HideLoading();
        }
    }
}
