/*
 * Medium layout cell that shows exactly one of two images, the clear one when ShowImages is on and
 * the faded one otherwise.
 */
using FFImageLoading.Forms;
using System.Runtime.CompilerServices;
using TvSeriesBook.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.TemplateViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediumSeriesCell : ContentView
    {
        public MediumSeriesCell()
        {
            InitializeComponent();
            clearImage.IsVisible = Settings.ShowImages;
            fadedImage.IsVisible = !Settings.ShowImages;
        }

        /// <summary>
        /// The setting is read again whenever the cell gets a parent, so a cell attached after
        /// ShowImages changes shows the current choice.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            clearImage.IsVisible = Settings.ShowImages;
            fadedImage.IsVisible = !Settings.ShowImages;
        }
    }
}
