/*
 * Xamarin.Forms page that hands BasePage the given view model, or a new SeriePerActorViewModel
 * when none is passed.
 */
using TvSeriesBook.ViewModels;
using TvSeriesBook.Interfaces;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Views
{
        [XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SeriePerActorPage : BasePage
	{
		public SeriePerActorPage(IBaseViewModel context = null) : base(context ?? new SeriePerActorViewModel(null))
		{
			// Builds the XAML layout after the base constructor has already received the view
			// model.
			InitializeComponent();

		}

	}
}
