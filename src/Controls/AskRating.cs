/*
 * A framed prompt with a centred label above two buttons. Each button hides the frame at once and
 * writes one persisted setting, so the choice is kept across restarts. Nothing here shows the
 * frame again; that is left to whoever sets IsVisible or recreates the control.
 */
using System;
using TvSeriesBook.Helper;
using TvSeriesBook.Helpers;
using Xamarin.Forms;

namespace TvSeriesBook.Controls
{
    /// <summary>
    /// The rating prompt on the followed list: Rate opens the store page and records the vote,
    /// Not now records when it was shown.
    /// </summary>
    public class AskRating : Frame
    {
        public AskRating()
        {
            var rate = new Button { Text = AppResources.Rate };
            rate.Clicked += Rate_OnClicked;
            var notNow = new Button { Text = AppResources.NotNow };
            notNow.Clicked += NotNow_OnClicked;

            var buttons = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center };
            // Not now is added first, so it sits left of Rate in the horizontal row.
            buttons.Children.Add(notNow);
            buttons.Children.Add(rate);

            var layout = new StackLayout();
            layout.Children.Add(new Label { Text = AppResources.RateUs, HorizontalTextAlignment = TextAlignment.Center });
            layout.Children.Add(buttons);
            Content = layout;
        }

        private async void Rate_OnClicked(object sender, EventArgs e)
        {
            // The vote is recorded and the frame hidden before the await, so both happen before
            // the store page opens.
            Settings.HasVoted = true;
            IsVisible = false;
            await Logic.OpenRatingUrl();
        }

        private void NotNow_OnClicked(object sender, EventArgs e)
        {
            // The local time is stored, so this dismissal is remembered after the app restarts.
            Settings.LastTimeRateShowed = DateTime.Now;
            IsVisible = false;
        }
    }
}
