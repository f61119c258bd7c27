using Xamarin.Forms;

namespace TvSeriesBook.Interfaces
{
	/// <summary>
	/// Interfaz con los elementos básicos del viewmodel
	/// </summary>
	public interface IBaseViewModel
	{
		/// <summary>
		/// Either a page or a view hosts the view model.
		/// </summary>
		ContentPage Page { get; set; }
		ContentView View { get; set; }

		bool IsBusy
		{
			get; set;
		}

		void OnAppearing();

		void OnDisappearing();

		bool OnBackButtonPressed();

		void ResetCommand();
	}
}
