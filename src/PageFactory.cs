/*
 * Builds each app page with a new view model, so every call returns fresh instances and nothing is
 * cached between calls. Callers pass the data a page needs, such as a show id, a person or a show,
 * and each method hands it to the constructor that uses it.
 */
using static TvSeriesBook.Pages.Enums;
using TvSeriesBook.ViewModels;
using TvSeriesBook.Views;
using Xamarin.Forms;
using TvSeriesBook.Models.TvShow;

namespace TvSeriesBook
{
    static class PageFactory
    {
        public static Page GetMain() => new MainPage(new MainViewModel());
        internal static Page GetSearchSeriesPage() => new SearchSeriesPage(new SearchSeriesViewModel());
        internal static Page GetCalendarPage() => new CalendarPage(new CalendarViewModel());
        internal static Page GetWhatToSeePage() => new WhatToSeePage(new WhatToSeeViewModel());
        internal static Page GetShowPage(int showId) => new ShowPage(new ShowViewModel(showId));
        internal static Page GetTvSeriesPerActor(Person actor) => new SeriePerActorPage(new SeriePerActorViewModel(actor));
        internal static Page GetInfoPerSerie(Show show) => new InfoPerSeriePage(new InfoPerSerieViewModel(show));
        internal static Page GetEpisodesPerSerie(Show show) => new ShowEpisodesPage(new ShowEpisodesViewModel(show));
        /// <summary>
        /// The tab page takes the show directly as well as through its view model.
        /// </summary>
        internal static Page GetShowEpisodeTab(Show show)
        {
            ShowEpisodesTabViewModel viewmodel = new ShowEpisodesTabViewModel(show);
            return new ShowEpisodesTabPage(show, viewmodel);
        }
        internal static Page GetCastPage(Show show) => new CastPage(new CastViewModel(show));
        /// <summary>
        /// Here the page, not the view model, receives the setting type; the view model is built
        /// with no arguments.
        /// </summary>
        public static Page GetSettingPage(SettingType settings)
        {
            SettingViewModel viewmodel = new SettingViewModel();
            return new SettingPage(settings,viewmodel);
        }
        internal static Page GetAboutPage() => new AboutPage(new AboutViewModel());
    }
}
