/*
 * Groups the option sets for list layout size, list filtering and settings sections.
 */
namespace TvSeriesBook.Pages
{
	public static class Enums
	{
		public enum LayoutOption
		{
			NotSet,
			Small,
			Medium,
			Big
		}

		public enum FilterOption
		{
			NotSet,
			All,
			NotFinished
		}

		public enum SettingType
		{
			General,
			Episodes,
			Calendars
		}
	}
}
