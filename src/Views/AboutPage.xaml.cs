/*
 * Page for the about screen; it builds an AboutViewModel as its context when the caller passes
 * none.
 */
using TvSeriesBook.Interfaces;
using TvSeriesBook.ViewModels;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : BasePage
    {
        public AboutPage(IBaseViewModel context = null)
            : base(context ?? new AboutViewModel())
        {
            InitializeComponent();
        }
    }
}
