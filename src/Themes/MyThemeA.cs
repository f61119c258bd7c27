/*
 * Lighter ITheme palette: a mid-grey page background with pale blue cells and green menu titles,
 * keeping BaseTheme's title and text colours.
 */
using Xamarin.Forms;
namespace TvSeriesBook.Themes
{
    class MyThemeA: ITheme
    {
        public Color GetMenuTitleColor()
        {
            return Color.FromRgb(127, 255, 127);
        }

        public Color GetBackgroundCellColor()
        {
            return Color.FromRgb(127,127,255);
        }

        public Color GetBackgroundColor()
        {
            return Color.FromRgb(127, 127, 127);
        }

        public Color GetTitleTextColor()
        {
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
            // Same blue as BaseTheme's overlay but alpha 200 instead of 80, so much more opaque.
            return Color.FromRgba(0,0,245,200);
        }
    }
}
