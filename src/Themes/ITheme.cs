/*
 * Declares the colors a theme supplies for menus, lists, text, descriptions and overlay circles.
 */
using Xamarin.Forms;

namespace TvSeriesBook.Themes
{
	public interface ITheme
	{
		//Menu
		Color GetMenuTitleColor();

		//Lists
		Color GetBackgroundCellColor();

		Color GetBackgroundColor();

		Color GetTitleTextColor();

		//Description
		Color GetTitleTextBackgroundColor();

		Color GetTextColor();

		//Circle
		Color GetOverlayCircleColor();
	}
}
