/*
 * Sets up the application when it is constructed: it registers the Syncfusion license, initializes
 * the database through SqlHelper, configures the AdMob plugin from the stored ad preference, and
 * builds the root navigation page around a tabbed page kept in a static field. When the app
 * starts, it launches App Center with analytics and crash reporting.
 */
using FFImageLoading.Forms;
using MarcTron.Plugin;
using Syncfusion.Licensing;
using System.Collections.Generic;
using TvSeriesBook.Helpers;
using TvSeriesBook.Helper;
using TvSeriesBook.Themes;
using TvSeriesBook.ViewModels;
using TvSeriesBook.Views;
using Xamarin.Forms;

namespace TvSeriesBook
{
    public partial class App : Application
    {
        /// <summary>
        /// Static so other code can reach the tabbed page built in the constructor; it stays null
        /// until that constructor runs.
        /// </summary>
        public static MyTabbedPage TabPage;
        public static readonly System.Reflection.Assembly assembly = typeof(App).Assembly;

        public App()
        {
            InitializeComponent();
            
            SyncfusionLicenseProvider.RegisterLicense("{Your Syncfusion license key here}");

            SqlHelper.InitializeDb();
            // Ads are personalized only when the stored setting is exactly 1; any other value
            // turns personalization off.
            CrossMTAdmob.Current.UserPersonalizedAds = Settings.UsePersonalizedAds == 1;
            CrossMTAdmob.Current.AdsId = "{Your AdMob ad unit id here}";
            CrossMTAdmob.Current.TestDevices = new List<string> { "{Your test device id here}" };

            CachedImage.FixedOnMeasureBehavior = true;

            TabPage = new MyTabbedPage(new MyTabbedViewModel());
            var nav = new NavigationPage(TabPage)
            {
                BarBackgroundColor = MyThemeSelector.Instance.GetMenuTitleColor(),
                BarTextColor = Color.White
            };
            MainPage = nav;
        }

        protected override void OnStart()
        {
            Microsoft.AppCenter.AppCenter.Start("android={Your Android App secret here};" +
                  "uwp={Your UWP App secret here};" +
                  "ios={Your iOS App secret here}",
                  typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes));
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
