/*
 * Static palette of fixed colours and sizes, read directly rather than through ITheme, plus three
 * static getters for white, grey and lighter-grey title colours.
 */
using Xamarin.Forms;
namespace TvSeriesBook.Themes
{
    public class MyTheme
    {
        public static readonly Color DarkGrey = Color.FromHex("444444");
        public static readonly Color BackgroundColor = Color.White;
        public static readonly Color Red = Color.FromRgb(218, 36, 42);
        public static readonly Color Jade = Color.FromRgb(0, 123, 134);
        public static readonly Color ErrorRed = Color.FromRgb(255, 130, 145);
        public static readonly Color LightGrey = Color.FromHex("ECECEC");
        /// <summary>
        /// Hex 2B2B2B equals RGB 43,43,43, the same menu title colour BaseTheme returns.
        /// </summary>
        public static readonly Color MenuTitleColor = Color.FromHex("#2B2B2B");
        public static readonly Color Grey = Color.FromRgb(74, 74, 74);
        public static readonly int ButtonHeight = 45;
        /// <summary>
        /// 23 is about half of ButtonHeight 45.
        /// </summary>
        internal static readonly double BorderRadius = 23;

        public static Color GetTitleColorWhite()
        {
            return Color.White;
        }

        public static Color GetTitleColor()
        {
            return Color.FromRgb(120, 120, 120);
        }

        public static Color GetSubtitleColor()
        {
            return Color.FromRgb(152, 152, 152);
        }

    }
}
