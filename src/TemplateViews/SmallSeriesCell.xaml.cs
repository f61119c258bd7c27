/*
 * Small layout cell that toggles between a clear and a faded image from the ShowImages setting,
 * keeping exactly one visible.
 */
using TvSeriesBook.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.TemplateViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmallSeriesCell : ContentView
    {
        public SmallSeriesCell()
        {
            InitializeComponent();
            clearImage.IsVisible = Settings.ShowImages;
            fadedImage.IsVisible = !Settings.ShowImages;
        }

        /// <summary>
        /// The setting is read again on each parent change, so the images match ShowImages as it is
        /// when the cell is attached.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            clearImage.IsVisible = Settings.ShowImages;
            fadedImage.IsVisible = !Settings.ShowImages;
        }
    }
}
