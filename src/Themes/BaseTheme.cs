/*
 * Dark grey ITheme palette: every method returns a fixed colour built on each call, with yellow
 * title text over near-black backgrounds and near-white body text.
 */
using Xamarin.Forms;
namespace TvSeriesBook.Themes
{
    public class BaseTheme:ITheme
    {
        public Color GetMenuTitleColor()
        {
            return Color.FromRgb(43, 43, 43);
        }

        public Color GetBackgroundCellColor()
        {
            return Color.FromRgb(68,68,68);
        }

        public Color GetBackgroundColor()
        {
            return Color.FromRgb(40,40,40);
        }

        public Color GetTitleTextColor()
        {
            return Color.FromRgb(255,214,0);
        }

        public Color GetTitleTextBackgroundColor()
        {
            // Integer alpha runs 0 to 255, so 200 gives about 78% opacity; the overlay's 80 below
            // gives about 31%.
            return Color.FromRgba(68,68,68,200);
        }

        public Color GetTextColor()
        {
            return Color.FromRgb(245,245,245);
        }

        public Color GetOverlayCircleColor()
        {
            return Color.FromRgba(0,0,245,80);
        }

        public Color GetWhiteTextColor()
        {
            return Color.FromRgb(255,255,255);
        }
    }
}
