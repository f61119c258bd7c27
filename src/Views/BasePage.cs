/*
 * Binds a page to its view model, gives the view model a reference back to the page, forwards
 * appearing, disappearing and back-button events to it, and can fade the page in and out.
 */
using System;
using TvSeriesBook.Helpers;
using TvSeriesBook.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TvSeriesBook.Views
{
    public class BasePage : ContentPage
    {
        public IBaseViewModel BaseViewModel;
        public bool AnimateOpacity;

        public BasePage(IBaseViewModel context)
        {
            BindingContext = context;
            BaseViewModel = context;
            // The context must not be null, since it is used here without a check.
            BaseViewModel.Page = this;
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BaseViewModel?.OnAppearing();

            if (AnimateOpacity)
            {
                // Dropping to 0.1 first makes the 500 ms fade-in visible.
                Opacity = 0.1;
                this.FadeTo(1, 500);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            BaseViewModel?.OnDisappearing();

            if (AnimateOpacity)
            {
                this.FadeTo(0.1, 500);
            }
        }

        /// <summary>
        /// Without a view model, the default back handling decides.
        /// </summary>
        protected override bool OnBackButtonPressed() => BaseViewModel?.OnBackButtonPressed() ?? base.OnBackButtonPressed();

        public void MTAdView_OnAdsOpened(object sender, EventArgs e) => Settings.LastTimeAdsClicked = DateTime.Now;
    }
}
