/*
 * Page that passes the given view model to BasePage, or a new CastViewModel(null) when none is
 * supplied.
 */
using TvSeriesBook.Interfaces;
using TvSeriesBook.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CastPage : BasePage
    {
        public CastPage(IBaseViewModel context = null) : base(context ?? new CastViewModel(null))
        {
            // Builds the XAML layout after the base constructor has received the view model.
            InitializeComponent();
        }

    }
}
