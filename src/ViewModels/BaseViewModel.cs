using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using MarcTron.Plugin;
using TvSeriesBook.Helper;
using TvSeriesBook.Interfaces;
using Xamarin.Forms;

namespace TvSeriesBook.ViewModels
{
    /// <summary>
    /// Base of the view models: busy state, change notification, the right toolbar command and
    /// navigation through the page that hosts the view model.
    /// </summary>
    public class BaseViewModel : IBaseViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ContentPage Page { get; set; }
        public ContentView View { get; set; }

        private bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
                ResetCommand();
            }
        }

        /// <summary>
        /// The right toolbar item; it cannot run while IsBusy is true.
        /// </summary>
        public Command RightCommand { get; protected set; }

        public BaseViewModel()
        {
            RightCommand = new Command(RightClick, () => !IsBusy);
        }

        /// <summary>
        /// Navigation used by the Push/Pop helpers; a view model without a page of its own
        /// overrides it.
        /// </summary>
        protected virtual INavigation Navigation => Page.Navigation;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public virtual void OnAppearing()
        {
        }

        public virtual void OnDisappearing()
        {
        }

        public virtual void ResetCommand()
        {
            RightCommand.ChangeCanExecute();
        }

        /// <summary>
        /// The back button is always handled here, through BackClick.
        /// </summary>
        public bool OnBackButtonPressed()
        {
            BackClick();
            return true;
        }

        public virtual void RightClick()
        {
            IsBusy = true;
        }

        public virtual void BackClick()
        {
            PopAsync();
        }

        /// <summary>
        /// An interstitial may be shown before the page opens.
        /// </summary>
        public async Task PushAsync(Page page)
        {
            if (Logic.ShouldShowInterstitial())
                CrossMTAdmob.Current.ShowInterstitial();

            await Navigation.PushAsync(page);
        }

        public Task PopAsync()
        {
            return Navigation.PopAsync();
        }

        /// <summary>
        /// Pops the modal page when this page is on the modal stack; otherwise a normal pop, so a
        /// page pushed normally still goes back to the page that opened it.
        /// </summary>
        public Task PopModalAsync(bool animated)
        {
            if (Navigation.ModalStack.Contains(Page))
                return Navigation.PopModalAsync(animated);

            return Navigation.PopAsync(animated);
        }

        public Task PopToRootAsync(bool animated)
        {
            return Navigation.PopToRootAsync(animated);
        }
    }
}
