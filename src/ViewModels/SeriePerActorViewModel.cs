using System.Collections.Generic;
using System.Threading.Tasks;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using TvSeriesBook.Helper;
using TvSeriesBook.Helpers;
using TvSeriesBook.Models.TvShow;
using Xamarin.Forms;

namespace TvSeriesBook.ViewModels
{
    /// <summary>
    /// Lists an actor's shows; picking one opens that show.
    /// </summary>
    public class SeriePerActorViewModel : BaseViewModel
    {
        private readonly Person _actor;

        private List<SeriePerActor> _seriePerActor;
        public List<SeriePerActor> SeriePerActor
        {
            get { return _seriePerActor; }
            set
            {
                _seriePerActor = value;
                OnPropertyChanged(nameof(SeriePerActor));
            }
        }

        private SeriePerActor _selectedItem;
        public SeriePerActor SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public List<ITransformation> MyTransformations { get; set; }

        public Command SelectionChangedCommand { get; set; }

        public SeriePerActorViewModel(Person actor)
        {
            _actor = actor;

            MyTransformations = new List<ITransformation>();

            SelectionChangedCommand = new Command(SelectionChanged, () => !IsBusy);

            // The page's fallback constructor passes null; there is nothing to fetch then.
            if (actor == null)
                return;

            // The shows are fetched off the UI thread, so SeriePerActor stays null until the call
            // returns.
            Task.Run(async () =>
            {
                DialogHelper.ShowLoading("", false);
                var s = await WsData.GetSeriePerActor(actor.id);
                SeriePerActor = s;
                DialogHelper.HideLoading();
            });
        }

        private void SelectionChanged()
        {
            // Clearing SelectedItem raises this handler again with null, so the check prevents a
            // second push.
            if (SelectedItem != null)
            {
                PushAsync(PageFactory.GetShowPage(SelectedItem._embedded.show.id));

                SelectedItem = null;
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // Rebuilt on each appearance so a change to the ShowImages setting takes effect on
            // return.
            MyTransformations.Clear();

            if (!Settings.ShowImages)
            {
                MyTransformations.Add(new BlurredTransformation(100));
                MyTransformations.Add(new CircleTransformation());
            }

            OnPropertyChanged(nameof(MyTransformations));
            Page.Title = _actor.name;
        }
    }
}
