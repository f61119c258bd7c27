/*
 * Shows a supplied view as a popup page, either directly or inside a translucent padded
 * StackLayout when MyController.UseFrame is set. The static CanShowPopup flag is cleared when a
 * page is constructed and set again when it disappears, so callers can check it before opening
 * another.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyPopupPage : PopupPage
    {
        public static bool CanShowPopup = true;

        public MyPopupPage(View content)
        {

            InitializeComponent();

            // UseFrame is read only here, so changing it later leaves existing pages unchanged.
            if (MyController.UseFrame)
            {
                StackLayout stackLayout = new StackLayout
                {
                    BackgroundColor = Color.FromRgba(40, 40, 40, 140),
                    Padding = 15,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                stackLayout.Children.Add(content);
                Content = stackLayout;

            }
            else { Content = content; }
            CanShowPopup = false;

        }

        protected override void OnAppearingAnimationEnd() { }

        protected override void OnDisappearingAnimationBegin() { }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Reset after the base call, so the flag clears again when the page closes.
            CanShowPopup = true;
        }
        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        protected override bool OnBackgroundClicked()
        {
            return base.OnBackgroundClicked();
        }
    }
}
