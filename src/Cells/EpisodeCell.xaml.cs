using System;
using Rg.Plugins.Popup.Extensions;
using TvSeriesBook.Helper;
using TvSeriesBook.Models.TvShow;
using TvSeriesBook.ViewModels;
using TvSeriesBook.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EpisodeCell : ContentView
    {
        /// <summary>
        /// Episode bound to this cell; null when the binding context is anything else.
        /// </summary>
        private Episode _currentEpisode;

        public EpisodeCell()
        {
            InitializeComponent();
            BindingContextChanged += EpisodeCell_BindingContextChanged;
        }

        /// <summary>
        /// Cells are reused, so the switch follows each new episode; the Toggled event this raises
        /// matches Visto and saves nothing.
        /// </summary>
        private void EpisodeCell_BindingContextChanged(object sender, EventArgs e)
        {
            _currentEpisode = BindingContext as Episode;
            if (_currentEpisode != null)
                seenSwitch.IsToggled = _currentEpisode.Visto;
        }

        private async void SeenSwitch_OnToggled(object sender, ToggledEventArgs e)
        {
            var episode = _currentEpisode;
            // Equal values mean the change came from the data, not the user.
            if (episode == null || episode.Visto == e.Value)
                return;

            // Read before the awaits, while the cell is still in the list.
            var viewModel = Parent?.BindingContext as ShowEpisodesViewModel;

            episode.Visto = e.Value;
            await SqlHelper.SfdbAsync.UpdateAsync(episode);
            await LocalData.UpdateTvShowDataAsync(episode.ShowIdLocal);
            // Flags the other view models so they reload their lists.
            MainViewModel.ToUpdate = CalendarViewModel.ToUpdate = WhatToSeeViewModel.ToUpdate = true;
            viewModel?.ReloadEpisodes();
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (_currentEpisode != null && MyPopupPage.CanShowPopup)
                Navigation.PushPopupAsync(new MyPopupPage(new EpisodeView(new EpisodeViewModel(_currentEpisode))), true);
        }
    }
}
