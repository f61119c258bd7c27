// Stand-in for the Plugin.MtAdmob (MarcTron AdMob) library: a banner view that raises AdsOpened
// when the host reports a click. It is not the real library and shows no ads.
using System;
using Xamarin.Forms;

namespace MarcTron.Plugin.Controls
{
    public class MTAdView : View
    {
        public event EventHandler AdsOpened;

        public void OnAdsOpened()
        {
            AdsOpened?.Invoke(this, EventArgs.Empty);
        }
    }
}
