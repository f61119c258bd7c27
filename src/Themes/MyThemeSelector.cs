/*
 * Holds one shared ITheme, always a BaseTheme created when the type initialises.
 */
using Xamarin.Forms;
namespace TvSeriesBook.Themes
{
    public class MyThemeSelector
    {
        private static ITheme instance = new BaseTheme();

        public static ITheme Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
