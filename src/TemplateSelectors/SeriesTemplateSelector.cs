/*
 * Chooses the list cell template from the saved layout setting. The item and container are
 * ignored, so every row uses whichever of the three assigned templates matches the setting at the
 * time it is selected.
 */
using TvSeriesBook.Helpers;
using static TvSeriesBook.Pages.Enums;
using Xamarin.Forms;
using FFImageLoading.Forms;

namespace TvSeriesBook.TemplateSelectors
{
    class SeriesTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SmallTemplate { get; set; }

        public DataTemplate MediumTemplate { get; set; }

        public DataTemplate LargeTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // NotSet and any value without its own case fall back to SmallTemplate, which makes
            // the small layout the default.
            switch (Settings.LayoutSetting)
            {
                case LayoutOption.NotSet:
                    return SmallTemplate;

                case LayoutOption.Small:
                    return SmallTemplate;

                case LayoutOption.Medium:
                    return MediumTemplate;

                case LayoutOption.Big:
                    return LargeTemplate;

                default:
                    return SmallTemplate;
            }
        }
    }
}
