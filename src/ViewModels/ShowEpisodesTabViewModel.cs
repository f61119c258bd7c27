/*
 * Holds the show passed to its constructor and defines nothing else.
 */
using TvSeriesBook.Models.TvShow;

namespace TvSeriesBook.ViewModels
{
    class ShowEpisodesTabViewModel : BaseViewModel
    {
        Show show;

        public ShowEpisodesTabViewModel(Show show)
        {
            this.show = show;
        }
    }
}
