/*
 * Xamarin.Forms page whose XAML layout is compiled, backed by the given view model or a new
 * InfoPerSerieViewModel when none is passed.
 */
using TvSeriesBook.Controls;
using TvSeriesBook.Pages;
using TvSeriesBook.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoPerSeriePage : BasePage
    {
        public InfoPerSeriePage(Interfaces.IBaseViewModel context = null) : base(context ?? new InfoPerSerieViewModel(null))
        {
            // Builds the XAML-declared controls, after the base constructor has already received
            // the view model.
            InitializeComponent();
        }
    }
}
