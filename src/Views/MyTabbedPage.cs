/*
 * Builds the main tabbed screen: four tabs from PageFactory, a themed bar, and Settings and Info
 * toolbar buttons whose commands come from the bound view model. Construction opens a consent
 * popup while the personalized-ads setting is -1, and the back button becomes a
 * press-twice-to-quit gesture.
 */
using System;
using TvSeriesBook;
using TvSeriesBook.Helpers;
using TvSeriesBook.Helper;
using TvSeriesBook.Themes;
using TvSeriesBook.ViewModels;

using Xamarin.Forms;
using Rg.Plugins.Popup.Services;

namespace TvSeriesBook.Views
{
    public class MyTabbedPage : TabbedPage
    {
        /// <summary>
        /// The window in which a second back press exits; it is also passed as the toast duration.
        /// </summary>
        private int doublePressInterval_ms = 600;
        private DateTime _lastPressTime = DateTime.Now;

        public MyTabbedPage(MyTabbedViewModel context)
        {
            this.BindingContext = context;
            SetLayout();

            if (Settings.UsePersonalizedAds == -1)
            {
                MyPopupPage page = new MyPopupPage(new AskConsent());
                // This call is not awaited, so construction finishes while the popup is still
                // animating in.
                PopupNavigation.Instance.PushAsync(page, true);
            }
        }

        void SetLayout()
        {
            Children.Add(PageFactory.GetMain());
            Children.Add(PageFactory.GetSearchSeriesPage());
            Children.Add(PageFactory.GetWhatToSeePage());
            Children.Add(PageFactory.GetCalendarPage());

            BarBackgroundColor = MyThemeSelector.Instance.GetMenuTitleColor();
            BarTextColor = Color.White;

            var item = new ToolbarItem(AppResources.Settings, "setting.png" , delegate
            {
            }, ToolbarItemOrder.Default, 0);
            // The empty delegate does nothing; taps run the SettingCommand bound from the page's
            // view model instead.
            item.SetBinding(MenuItem.CommandProperty, "SettingCommand");

            ToolbarItems.Add(item);

            item = new ToolbarItem(AppResources.Info, "info.png", delegate
            {
            }, ToolbarItemOrder.Default, 0);
            item.SetBinding(MenuItem.CommandProperty, "InfoCommand");

            ToolbarItems.Add(item);
        }

        protected override bool OnBackButtonPressed()
        {
            DateTime currentTime = DateTime.Now;

            TimeSpan delta = currentTime - _lastPressTime;
            // Presses 1000 ms apart each show the toast and return true, so the back press is
            // consumed. A press 300 ms after the last one returns false and leaves it to the
            // default handling.
            if (delta.TotalMilliseconds > doublePressInterval_ms)
            {
                DialogHelper.ShowToast(AppResources.PressAgainToQuit, doublePressInterval_ms);
                _lastPressTime = currentTime;
                return true;
            }

            return false;
        }

    }
}
