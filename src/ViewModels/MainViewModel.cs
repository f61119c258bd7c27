using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using TvSeriesBook.Helper;
using TvSeriesBook.Helpers;
using TvSeriesBook.Models.TvShow;
using Xamarin.Forms;

namespace TvSeriesBook.ViewModels
{
    /// <summary>
    /// The followed series, reloaded only when ToUpdate is set and narrowed by the local search
    /// box when it is shown.
    /// </summary>
    public class MainViewModel : BaseViewModel
    {
        /// <summary>
        /// Static so other view models can mark the list stale; starts true so the first
        /// appearance loads.
        /// </summary>
        public static bool ToUpdate = true;

        /// <summary>
        /// Set when the local search setting changes: the search box is shown or hidden again and
        /// the filter cleared.
        /// </summary>
        public static bool NeedToReset;

        private List<Show> _tvSeries = new List<Show>();

        private ObservableCollection<Show> _ocTvSeries;
        public ObservableCollection<Show> OcTvSeries
        {
            get { return _ocTvSeries; }
            set
            {
                _ocTvSeries = value;
                OnPropertyChanged(nameof(OcTvSeries));
            }
        }

        private string _filter;
        public string Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                OnPropertyChanged(nameof(Filter));
                FilterTvSeries();
            }
        }

        private bool _isSearchVisible;
        public bool IsSearchVisible
        {
            get { return _isSearchVisible; }
            set
            {
                _isSearchVisible = value;
                OnPropertyChanged(nameof(IsSearchVisible));
            }
        }

        private bool _canAskRating;
        public bool CanAskRating
        {
            get { return _canAskRating; }
            set
            {
                _canAskRating = value;
                OnPropertyChanged(nameof(CanAskRating));
            }
        }

        private bool _canShowAds;
        public bool CanShowAds
        {
            get { return _canShowAds; }
            set
            {
                _canShowAds = value;
                OnPropertyChanged(nameof(CanShowAds));
            }
        }

        private Show _selectedShow;
        public Show SelectedShow
        {
            get { return _selectedShow; }
            set
            {
                _selectedShow = value;
                OnPropertyChanged(nameof(SelectedShow));
            }
        }

        public Command SelectionChangedCommand { get; set; }

        public MainViewModel()
        {
            IsSearchVisible = Settings.AddLocalSearch;
            SelectionChangedCommand = new Command(SelectionChanged, () => !IsBusy);
        }

        private void SelectionChanged()
        {
            // Clearing SelectedShow raises this handler again with null, so the check prevents a
            // second push.
            if (SelectedShow != null)
            {
                PushAsync(PageFactory.GetShowEpisodeTab(SelectedShow));

                SelectedShow = null;
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            if (NeedToReset)
            {
                NeedToReset = false;
                IsSearchVisible = Settings.AddLocalSearch;
                Filter = "";
            }

            if (ToUpdate)
            {
                ToUpdate = false;
                _tvSeries = LocalData.GetTvShows(Settings.FilterSetting);
                FilterTvSeries();
            }

            CanAskRating = Logic.ShouldShowRating() && Logic.CanShowRateUs();
            CanShowAds = Logic.ShouldShowAdmob();
        }

        /// <summary>
        /// With the search box shown, keeps the shows whose name contains the filter, ignoring
        /// case; an empty filter keeps them all.
        /// </summary>
        private void FilterTvSeries()
        {
            var shows = _tvSeries;
            if (IsSearchVisible && !string.IsNullOrEmpty(Filter))
                shows = _tvSeries.Where(show => show.name != null && show.name.IndexOf(Filter, StringComparison.OrdinalIgnoreCase) >= 0).ToList();

            OcTvSeries = new ObservableCollection<Show>(shows);
        }
    }
}
