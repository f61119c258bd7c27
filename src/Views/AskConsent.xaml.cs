using System;
using MarcTron.Plugin;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TvSeriesBook.Helpers;

namespace TvSeriesBook.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AskConsent : ContentView
    {
        public AskConsent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Records consent as 1 in Settings, then passes the same choice to the AdMob plugin before
        /// closing the popup.
        /// </summary>
        void ButtonYes_OnClicked(object sender, EventArgs e)
        {
            Settings.UsePersonalizedAds = 1;
            // The flag is read back from Settings instead of set directly, so the plugin gets
            // whatever value Settings returns.
            CrossMTAdmob.Current.UserPersonalizedAds = Settings.UsePersonalizedAds == 1;
            // Removes the topmost popup page without awaiting it.
            PopupNavigation.Instance.PopAsync();
        }

        void ButtonNo_OnClicked(object sender, EventArgs e)
        {
            // A stored 0 makes the plugin flag false, turning personalized ads off.
            Settings.UsePersonalizedAds = 0;
            CrossMTAdmob.Current.UserPersonalizedAds = Settings.UsePersonalizedAds == 1;
            PopupNavigation.Instance.PopAsync();
        }
    }
}
