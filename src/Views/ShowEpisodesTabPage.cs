/*
 * Builds the tabs for one show, titled with its name: the info page first, then the episodes page,
 * both made by PageFactory, with the theme's menu colour on the tab bar.
 */
using TvSeriesBook.Models.TvShow;
using TvSeriesBook.Themes;
using TvSeriesBook.ViewModels;
using Xamarin.Forms;

namespace TvSeriesBook.Views
{
    /// <summary>
    /// Tabs of one followed show: its info and its episodes.
    /// </summary>
    class ShowEpisodesTabPage : TabbedPage
    {
        public ShowEpisodesTabPage(Show show, ShowEpisodesTabViewModel viewmodel)
        {
            BindingContext = viewmodel;
            Title = show.name;

            Children.Add(PageFactory.GetInfoPerSerie(show));
            Children.Add(PageFactory.GetEpisodesPerSerie(show));

            BarBackgroundColor = MyThemeSelector.Instance.GetMenuTitleColor();
            BarTextColor = Color.White;
        }
    }
}
