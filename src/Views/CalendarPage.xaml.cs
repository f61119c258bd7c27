/*
 * Calendar page built from compiled XAML around a view model.
 */
using TvSeriesBook.Interfaces;
using TvSeriesBook.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarPage : BasePage
    {
        /// <summary>
        /// A null context falls back to a new CalendarViewModel.
        /// </summary>
        public CalendarPage(IBaseViewModel context = null)
            : base(context ?? new CalendarViewModel())
        {
            InitializeComponent();
        }
    }
}
