/*
 * Main XAML page whose view model is supplied by the caller, or is a new MainViewModel when none
 * is passed.
 */
using TvSeriesBook.Interfaces;
using TvSeriesBook.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : BasePage
	{
		public MainPage( IBaseViewModel context = null) : base( context ?? new MainViewModel())
		{
			// Builds the compiled XAML controls, which do not exist until this call returns.
			InitializeComponent();
		}
    }
}
