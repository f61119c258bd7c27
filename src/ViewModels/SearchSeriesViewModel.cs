using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TvSeriesBook.Helper;
using TvSeriesBook.Helpers;
using TvSeriesBook.Models.TvShow;
using Xamarin.Forms;

namespace TvSeriesBook.ViewModels
{
    /// <summary>
    /// Searches the web service by name; the autocomplete suggests names from the offline
    /// catalogue.
    /// </summary>
    public class SearchSeriesViewModel : BaseViewModel
    {
        /// <summary>
        /// Static so the settings screen can flag a reloaded catalogue; starts true so the first
        /// appearance loads.
        /// </summary>
        public static bool ToUpdate = true;

        private List<ShowMini> _tvSeriesList;
        public List<ShowMini> TvSeriesList
        {
            get { return _tvSeriesList; }
            set
            {
                _tvSeriesList = value;
                OnPropertyChanged(nameof(TvSeriesList));
            }
        }

        private List<TvShowRoot> _tvSeries;
        public List<TvShowRoot> TvSeries
        {
            get { return _tvSeries; }
            set
            {
                _tvSeries = value;
                OnPropertyChanged(nameof(TvSeries));
            }
        }

        private string _filter;
        /// <summary>
        /// The text typed in the autocomplete.
        /// </summary>
        public string Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                OnPropertyChanged(nameof(Filter));
            }
        }

        private string _searchText;
        /// <summary>
        /// The text of the last search.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged(nameof(SearchText));
            }
        }

        private bool _canShowImages;
        public bool CanShowImages
        {
            get { return _canShowImages; }
            set
            {
                _canShowImages = value;
                OnPropertyChanged(nameof(CanShowImages));
            }
        }

        private TvShowRoot _selectedShow;
        public TvShowRoot SelectedShow
        {
            get { return _selectedShow; }
            set
            {
                _selectedShow = value;
                OnPropertyChanged(nameof(SelectedShow));
            }
        }

        public Command SearchCommand { get; set; }
        public Command SelectionChangedCommand { get; set; }

        public SearchSeriesViewModel()
        {
            SearchCommand = new Command(async () => await Search());
            SelectionChangedCommand = new Command(SelectionChanged, () => !IsBusy);
        }

        /// <summary>
        /// Searches the typed text; an empty text does nothing, and no answer (offline or failed)
        /// leaves an empty list.
        /// </summary>
        public async Task Search()
        {
            var text = Filter;
            if (string.IsNullOrWhiteSpace(text))
                return;

            DialogHelper.ShowLoading("", false);
            var result = await WsData.GetTvSeriesList(text);
            TvSeries = result ?? new List<TvShowRoot>();
            SearchText = text;
            DialogHelper.HideLoading();
        }

        private void SelectionChanged()
        {
            // Clearing SelectedShow raises this handler again with null, so the check prevents a
            // second push.
            if (SelectedShow != null)
            {
                PushAsync(PageFactory.GetShowPage(SelectedShow.show.id));

                SelectedShow = null;
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            CanShowImages = Settings.ShowImages;

            if (ToUpdate)
            {
                ToUpdate = false;
                TvSeriesList = SqlHelper.Sfdb.Table<ShowMini>().ToList();
            }
        }
    }
}
