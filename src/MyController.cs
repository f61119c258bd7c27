/*
 * Holds app-wide settings as static fields that other code can read or change at run time.
 */
using Xamarin.Forms;
using static TvSeriesBook.Helper.Logic;

namespace TvSeriesBook
{
    static class MyController
    {
        public static string AppTitle = "Tv Series Time";
        /// <summary>
        /// Set once from IsConnected when the class initializes; nothing here refreshes it later.
        /// </summary>
        public static bool IsServerReachable = IsConnected();
        public static bool ShowInterstitial = true;

        public static bool UseFrame = false;
        public static int DaysBeforeShowingTheRating = 1;
        public static bool DownsampleToViewSize = false;
        public static bool BitmapOptimizations = true;
        public static bool UseCompressedLayout = true;
        public static bool UseTransformationsForPoster = true;
        public static bool UseCircleImages = true;

        /// <summary>
        /// Computed on every read: 100 on iOS or Android, 25 on any other platform.
        /// </summary>
        public static double BlurValue => Device.OS == TargetPlatform.iOS || Device.OS == TargetPlatform.Android ? 100 : 25;
    }
}
