using TvSeriesBook.Views;
using Xamarin.Forms;
using static TvSeriesBook.Pages.Enums;

namespace TvSeriesBook.ViewModels
{
    /// <summary>
    /// Toolbar commands of the main tab page; it has no page of its own, so it navigates through
    /// the tab page.
    /// </summary>
    public class MyTabbedViewModel : BaseViewModel
    {
        public Command SettingCommand { get; set; }
        public Command InfoCommand { get; set; }

        public MyTabbedViewModel()
        {
            SettingCommand = new Command(Setting);
            InfoCommand = new Command(Info);
        }

        protected override INavigation Navigation => App.TabPage.Navigation;

        /// <summary>
        /// The What to see and Upcoming tabs open the calendar settings; the other tabs the
        /// general ones.
        /// </summary>
        private void Setting()
        {
            var currentPage = App.TabPage.CurrentPage;
            var settingType = currentPage is WhatToSeePage || currentPage is CalendarPage
                ? SettingType.Calendars
                : SettingType.General;

            PushAsync(PageFactory.GetSettingPage(settingType));
        }

        private void Info()
        {
            PushAsync(PageFactory.GetAboutPage());
        }
    }
}
