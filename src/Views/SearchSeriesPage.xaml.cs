/*
 * Wraps a supplied view model, or a new SearchSeriesViewModel when none is given, and reruns its
 * Search on every autocomplete selection change.
 */
using System;
using Syncfusion.SfAutoComplete.XForms;
using TvSeriesBook.Interfaces;
using TvSeriesBook.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchSeriesPage : BasePage
    {
        public SearchSeriesPage(IBaseViewModel context = null)
            : base(context ?? new SearchSeriesViewModel())
        {
			InitializeComponent();
		}

        /// <summary>
        /// The cast expects BaseViewModel to be a SearchSeriesViewModel; any other view model type
        /// throws here.
        /// </summary>
        void SfAutoComplete_OnSelectionChanged(System.Object sender, Syncfusion.SfAutoComplete.XForms.SelectionChangedEventArgs e)
        {
            ((SearchSeriesViewModel)BaseViewModel).Search();
        }
	}
}
