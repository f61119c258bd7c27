/*
 * Shows the show that an episode belongs to and opens that episode in a popup when tapped. Each
 * time the binding context becomes an Episode, the handler looks up the show by its local id,
 * fills the label and both images, and keeps the episode for the tap handler.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using TvSeriesBook.Helper;
using TvSeriesBook.Helpers;
using TvSeriesBook.Models.TvShow;
using TvSeriesBook.ViewModels;
using TvSeriesBook.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarCell
    {
        private Episode _currentEpisode;
        private Show _currentShow;

        public CalendarCell()
        {
            InitializeComponent();

            // Only one of the two images is visible, chosen once at construction from the
            // ShowImages setting.
            clearImage.IsVisible = Settings.ShowImages;
            fadedImage.IsVisible = !Settings.ShowImages;

            BindingContextChanged += CalendarCell_BindingContextChanged;
        }

        private void CalendarCell_BindingContextChanged(object sender, EventArgs e)
        {
            // Any other binding context, including null, is ignored, so the fields keep the
            // previous episode and show.
            if (BindingContext is Episode episode)
            {
                _currentEpisode = episode;
                _currentShow = LocalData.GetTvShowFromLocalId(episode.ShowIdLocal);

                this.ShowLabel.Text = _currentShow.name;

                this.clearImage.Source = _currentShow.medium;
                this.fadedImage.Source = _currentShow.medium;
                this.fadedImage.Text = _currentShow.name;
            }
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // The tap does nothing while CanShowPopup is false.
            if (MyPopupPage.CanShowPopup)
                Navigation.PushPopupAsync(new MyPopupPage(new EpisodeView(new EpisodeViewModel(this._currentEpisode))), true);
        }
    }
}
