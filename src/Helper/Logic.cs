/*
 * Decides when to show ads and rating prompts by combining connectivity, persisted
 * Helpers.Settings values and MyController flags, and opens the store page for the current
 * platform. The only in-memory state is _lastAd, which spaces out interstitials within one process
 * run.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TvSeriesBook.Helper
{
    public static class Logic
    {
        public static readonly Random R = new Random();
        /// <summary>
        /// Starts five minutes in the past, so the three-minute gap does not block the first
        /// interstitial.
        /// </summary>
        private static DateTime _lastAd = DateTime.Now.AddMinutes(-5);
        private static int MinutesBetweenInterstitial = 3;

        public static bool ShouldShowRating()
        {
            return (DateTime.Now.Date - Helpers.Settings.FirstInstallationDate.Date).TotalDays >=
                   MyController.DaysBeforeShowingTheRating
                   && Helpers.Settings.CanShowAskRating;
        }

        public static bool ShouldShowInterstitial()
        {
            // Even when every other condition holds, R.Next(30) == 5 passes on about one call in
            // thirty. _lastAd is reset only when an ad is actually approved.
            var display = IsConnected() && !Helpers.Settings.IapPurchased && MyController.ShowInterstitial &&
                          R.Next(30) == 5 && (DateTime.Now - _lastAd).TotalMinutes > MinutesBetweenInterstitial;

            if (display) _lastAd = DateTime.Now;

            return display;
        }

        /// <summary>
        /// Allows banners only with internet access and once more than 60 minutes have passed since
        /// the stored ad-click time, measured against the current UTC time.
        /// </summary>
        public static bool ShouldShowAdmob()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet &&
                   (DateTime.Now.ToUniversalTime() - Helpers.Settings.LastTimeAdsClicked).TotalMinutes > 60;
        }

        internal static bool CanShowRateUs()
        {
            return
                Connectivity.NetworkAccess == NetworkAccess.Internet &&
                Helpers.Settings.HasVoted == false && HasRateShowedToday() == false;
        }

        /// <summary>
        /// Means within the last 24 hours, not the same calendar day.
        /// </summary>
        private static bool HasRateShowedToday()
        {
            return (DateTime.Now - Helpers.Settings.LastTimeRateShowed).TotalHours < 24;
        }

        /// <summary>
        /// Chooses the Android, iOS or other-platform store URL from Device.RuntimePlatform and
        /// opens it with the system launcher.
        /// </summary>
        public static async Task OpenRatingUrl()
        {
            Uri uri;

            if (Device.RuntimePlatform == Device.Android)
            {
                uri = new System.Uri("https://play.google.com/store/apps/details?id=" +
                                     "com.torrara.tvseriestime");
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                uri = new System.Uri("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?" +
                                     "id=" + "com.torrara.tvseriestime" +
                                     "&onlyLatestVersion=true&pageNumber=0&sortOrdering=1&type=Purple+Software");
            }
            else
            {
                uri = new System.Uri("https://www.microsoft.com/store/apps/9n2qnpn4rntk");
            }

            await Launcher.OpenAsync(uri);
        }

        public static bool IsConnected()
        {
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }

    }
}
