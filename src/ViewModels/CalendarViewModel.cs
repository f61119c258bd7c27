/*
 * Loads the locally stored future episodes when the page appears and groups them by air date into
 * a bindable collection. A static flag decides whether an appearance reloads at all;
 * InfoPerSerieViewModel sets it after an unfollow. The load and the grouping are queued on the
 * main thread, with a loading dialog shown before them and hidden after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using TvSeriesBook.Helper;
using TvSeriesBook.Models.TvShow;
using Xamarin.Forms;

namespace TvSeriesBook.ViewModels
{
    public class CalendarViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so every instance shares it; it starts true so the first appearance loads.
        /// </summary>
        public static bool ToUpdate = true;

        public List<Episode> Episodes;

        private ObservableCollection<Grouping<DateTime, Episode>> _episodesGrouped;
        public ObservableCollection<Grouping<DateTime, Episode>> EpisodesGrouped
        {
            get { return _episodesGrouped; }
            set
            {
                _episodesGrouped = value;
                OnPropertyChanged(nameof(EpisodesGrouped));
            }
        }

        public CalendarViewModel()
        {
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Clearing the flag before the queued load keeps a quick second appearance from
            // starting another load.
            if (ToUpdate == false) return;
            ToUpdate = false;

            // The work is queued, so the EpisodesGrouped change notification is raised on the main
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                DialogHelper.ShowLoading("", false);
                Episodes = LocalData.GetFutureEpisodes();

                GroupEpisodes();

                DialogHelper.HideLoading();
            });
        }

        private void GroupEpisodes()
        {
            // Episodes without an air date are dropped, which makes Key.Value safe below. Sorting
            // before GroupBy puts the groups in ascending date order, because groups follow first
            // occurrence: dates 3 May, 1 May, 3 May give groups 1 May (one episode) and 3 May
            // (two).
            var query =
                Episodes.Where(episode => episode.airdate.HasValue)
                    .OrderBy(episode => episode.airdate)
                    .GroupBy(episode => episode.airdate)
                    .Select(
                        episodeGroup =>
                            new Grouping<DateTime, Episode>(episodeGroup.Key.Value, episodeGroup));

            // The whole collection is replaced rather than edited, and the setter notifies the
            // binding.
            EpisodesGrouped = new ObservableCollection<Grouping<DateTime, Episode>>(query);
        }
    }
}
