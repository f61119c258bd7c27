/*
 * Shows one of two images in a series cell, choosing the clear or faded one from the ShowImages
 * setting at construction and again whenever the view gets a parent.
 */
using TvSeriesBook.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.TemplateViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LargeSeriesCell : ContentView
    {
        public LargeSeriesCell()
        {
            InitializeComponent();
            clearImage.IsVisible = Settings.ShowImages;
            fadedImage.IsVisible = !Settings.ShowImages;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            // Re-reads the setting on each parent change, so a new ShowImages value takes effect
            // when the cell is attached again.
            clearImage.IsVisible = Settings.ShowImages;
            fadedImage.IsVisible = !Settings.ShowImages;
        }
    }
}
