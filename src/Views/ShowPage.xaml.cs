/*
 * Show detail page; tapping the poster opens the show's medium image in a popup page.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using TvSeriesBook.Interfaces;
using TvSeriesBook.ViewModels;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowPage : BasePage
    {
        /// <summary>
        /// The context must be a ShowViewModel: the poster tap reads its show.
        /// </summary>
        public ShowPage(IBaseViewModel context) : base(context)
        {
            InitializeComponent();
        }

        private void Poster_OnTapped(object sender, EventArgs e)
        {
            // A context that is not a ShowViewModel, or one with no show yet, gives null, and the
            // tap is ignored.
            var show = (BaseViewModel as ShowViewModel)?.Show;
            if (show != null && MyPopupPage.CanShowPopup)
                Navigation.PushPopupAsync(new MyPopupPage(new ImagePageView(show.medium)), true);
        }
    }
}
