/*
 * Displays one episode with a seen switch, and opens a popup with its details when tapped. Once
 * the binding context becomes an Episode, the cell caches it and the locally stored show, so the
 * handlers can act on it. Toggling the switch saves the new seen state to the database and reloads
 * the parent view model's episodes.
 */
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
	public partial class WhatToSeeCell : ContentView
	{
		private Episode _currentEpisode;
		private Show _currentShow;

		public WhatToSeeCell()
		{
			InitializeComponent();
			BindingContextChanged += WhatToSeeCell_BindingContextChanged;
			// Image visibility is read from Settings only when the cell is built, so later setting
			// changes do not affect cells that already exist.
			clearImage.IsVisible = Settings.ShowImages;
			fadedImage.IsVisible = !Settings.ShowImages;
		}

		private void WhatToSeeCell_BindingContextChanged(object sender,System.EventArgs e)
		{
			// A context that is not an Episode leaves the previously cached episode and show in
			// place.
			if(BindingContext is Episode currentEpisode)
			{
				_currentEpisode = currentEpisode;
				_currentShow = LocalData.GetTvShowFromLocalId(currentEpisode.ShowIdLocal);
			}
		}

		private async void SeenSwitch_OnToggled(object sender,ToggledEventArgs e)
		{
			if(_currentEpisode != null && _currentEpisode.Visto != e.Value)
			{
				var result = true;
				// Confirmation is asked only when marking as watched; unmarking is saved straight
				// away.
				if(e.Value && Settings.AskConfirmation)
				{
					result = await DialogHelper.ShowConfirmAsync(AppResources.Confirm,AppResources.HaveYouWatchedThisEpisode,"Yes","No");
				}
				if(result)
				{
					_currentEpisode.Visto = e.Value;
					await SqlHelper.SfdbAsync.UpdateAsync(_currentEpisode);
					WhatToSeeViewModel.ToUpdate = true;
					(Parent.BindingContext as WhatToSeeViewModel).ReloadEpisodes();
				}
				else
				{
					// Turning the switch back off fires this handler again with Value false, which
					// equals the unchanged Visto, so nothing more happens.
					seenSwitch.IsToggled = false;
				}
			}
		}

		private void TapGestureRecognizer_OnTapped(object sender,System.EventArgs e)
		{
			// The popup is pushed only when CanShowPopup allows it.
			if(MyPopupPage.CanShowPopup)
			{
				Navigation.PushPopupAsync(new MyPopupPage(new EpisodeView(new EpisodeViewModel(_currentEpisode))),true);
			}
		}
	}
}
