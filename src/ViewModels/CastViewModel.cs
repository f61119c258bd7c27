/*
 * Shows the cast of one show fetched from the web service and opens the actor's series page when a
 * cast member is selected. The constructor starts the fetch on a background task, and the Cast
 * setter notifies the binding once it arrives. On every appearance the image transformations are
 * rebuilt from the ShowImages setting and the page title is set from the show's name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using TvSeriesBook.Helper;
using TvSeriesBook.Helpers;
using TvSeriesBook.Models.TvShow;
using TvSeriesBook.Views;
using Xamarin.Forms;

namespace TvSeriesBook.ViewModels
{
    public class CastViewModel : BaseViewModel
    {
        private readonly Show _show;
        private readonly int _showId;

        private List<CastRoot> _cast;
        public List<CastRoot> Cast
        {
            get { return _cast; }
            set
            {
                _cast = value;
                OnPropertyChanged(nameof(Cast));
            }
        }

        private CastRoot _selectedCast;
        public CastRoot SelectedCast
        {
            get { return _selectedCast; }
            set
            {
                _selectedCast = value;
                OnPropertyChanged(nameof(SelectedCast));
            }
        }

        public List<ITransformation> MyTransformations { get; set; }

        public Command SelectionChangedCommand { get; set; }

        public CastViewModel(Show show)
        {
            _show = show;

            MyTransformations = new List<ITransformation>();

            // The command can run only while IsBusy is false.
            SelectionChangedCommand = new Command(SelectionChanged, () => !IsBusy);

            // The constructor returns before the cast arrives; Cast is assigned from the
            // background task, with the loading dialog shown and hidden on that task.
            Task.Run(async () =>
            {
                DialogHelper.ShowLoading("", false);
                Cast = await WsData.GetCast(show.id);
                DialogHelper.HideLoading();
            });
        }

        private void SelectionChanged()
        {
            if (SelectedCast != null)
            {
                PushAsync(PageFactory.GetTvSeriesPerActor(SelectedCast.person));

                // Clearing the selection lets the same member be picked again; with SelectedCast
                // null, a later call does nothing.
                SelectedCast = null;
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // The list is rebuilt on each appearance, so a change to the setting made since the
            // last visit takes effect. When images are off, portraits get a blur of 100 and a
            // circle crop.
            MyTransformations.Clear();

            if (!Settings.ShowImages)
            {
                MyTransformations.Add(new BlurredTransformation(100));
                MyTransformations.Add(new CircleTransformation());
            }

            // The list was changed in place rather than replaced, so the change is raised by hand.
            OnPropertyChanged(nameof(MyTransformations));
            (Page as CastPage).Title = _show.name + " cast";
        }
    }
}
