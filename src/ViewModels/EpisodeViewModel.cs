/*
 * Builds the display strings for a single episode and loads its show from local data by the
 * episode's local show id.
 */
using System;
using TvSeriesBook.Helper;
using TvSeriesBook.Models.TvShow;

namespace TvSeriesBook.ViewModels
{
    public class EpisodeViewModel : BaseViewModel
    {
        public Episode Episode { get; set; }

        public Show Show { get; set; }

        public string EpisodeImage { get; set; }
        public string EpisodeDate { get; set; }
        public string EpisodeInfo { get; set; }

        public EpisodeViewModel(Episode episode)
        {
            Episode = episode;
            Show = LocalData.GetTvShowFromLocalId(episode.ShowIdLocal);

            EpisodeImage = Episode.medium;
            EpisodeInfo = $"{AppResources.Season} {episode.season} {AppResources.Episode} {episode.number}";

            // The date line is set only when both stamps exist. An airstamp already past shows the
            // airdate as a long date; a future one shows the airstamp with full date and short
            // time and a local-time note.
            if (episode.airstamp != null && episode.airdate != null)
                EpisodeDate = episode.airstamp < DateTime.Now
                        ? $"{AppResources.FirstAirDate}: {episode.airdate:D}"
                        : $"{AppResources.AirDate}: {episode.airstamp:f}*\n*{AppResources.YourLocalTime}";
        }
    }
}
