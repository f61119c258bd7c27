// Stand-in for the Rg.Plugins.Popup library: a page shown above the others through
// PopupNavigation. It is not the real library and draws no overlay.
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public IPopupAnimation Animation { get; set; }

        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        public void SendBackgroundClick()
        {
            if (OnBackgroundClicked())
            {
                PopupNavigation.Remove(this);
            }
        }

        internal void AfterAppearing()
        {
            OnAppearingAnimationEnd();
        }

        internal void BeforeDisappearing()
        {
            OnDisappearingAnimationBegin();
        }

        protected virtual void OnAppearingAnimationEnd()
        {
        }

        protected virtual void OnDisappearingAnimationBegin()
        {
        }

        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }
    }
}
