/*
 * Blue ITheme palette whose menu, cell and page backgrounds step from lighter to darker blue.
 */
using Xamarin.Forms;
namespace TvSeriesBook.Themes
{
    class MyThemeB: ITheme
    {

        public Color GetMenuTitleColor()
        {
            return Color.FromRgb(30, 139, 195);
        }

        public Color GetBackgroundCellColor()
        {
            return Color.FromRgb(37, 116, 169);
        }

        public Color GetBackgroundColor()
        {
            return Color.FromRgb(31, 58, 147);
        }

        public Color GetTitleTextColor()
        {
            // Title, title background and text colours match BaseTheme and MyThemeA, so only the
            // backgrounds and overlay opacity differ.
            return Color.FromRgb(255, 214, 0);
        }

        public Color GetTitleTextBackgroundColor()
        {
            return Color.FromRgba(68, 68, 68, 200);
        }

        public Color GetTextColor()
        {
            return Color.FromRgb(245, 245, 245);
        }

        public Color GetOverlayCircleColor()
        {
            return Color.FromRgba(0, 0, 245, 200);
        }
    }
}
