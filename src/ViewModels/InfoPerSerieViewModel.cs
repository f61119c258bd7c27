/*
 * Shows one followed show's details with commands to open its cast page and to unfollow it.
 * Unfollowing asks for confirmation, removes the show and its episodes from local storage, raises
 * the reload flags of three other view models and pops the page. A static flag lets other code ask
 * for Show to be reloaded from local data on the next appearance. Both commands read IsBusy, and
 * ResetCommand re-queries them.
 */
using TvSeriesBook.Helpers;
using TvSeriesBook.Models.TvShow;
using TvSeriesBook.Views;
using Xamarin.Forms;
using static TvSeriesBook.Helper.DialogHelper;
using static TvSeriesBook.Helper.LocalData;

namespace TvSeriesBook.ViewModels
{
    public class InfoPerSerieViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts false because the show given to the constructor is already current.
        /// </summary>
        public static bool ToUpdate = false;

        public Show Show { get; set; }

        public Command UnfollowCommand { get; protected set; }
        public Command GoToCastCommand { get; protected set; }

        public bool CanShowImages { get; set; }

        public InfoPerSerieViewModel(Show show)
        {
            Show = show;

            UnfollowCommand = new Command(Unfollow, () => !IsBusy);
            GoToCastCommand = new Command(GoToCast, () => !IsBusy);

            // Read once; a later change to the setting does not reach this instance.
            CanShowImages = Settings.ShowImages;
        }

        private async void GoToCast()
        {
            IsBusy = true;
            await PushAsync(PageFactory.GetCastPage(Show));
            IsBusy = false;
        }

        public override void ResetCommand()
        {
            base.ResetCommand();
            UnfollowCommand.ChangeCanExecute();
            GoToCastCommand.ChangeCanExecute();
        }

        private async void Unfollow()
        {
            IsBusy = true;
            // If the user declines, nothing is removed and only IsBusy is reset.
            if (
                await
                    ShowConfirmAsync(AppResources.YouSure,
                        AppResources.WantToUnfollow, AppResources.Yes, AppResources.No))
            {
                ShowLoading("", false);

                await RemoveSerieAndEpisodesAsync(Show.idLocal);

                HideLoading();

                // CalendarViewModel reloads future episodes on its next appearance, so the removed
                // show's episodes drop out of the calendar.
                MainViewModel.ToUpdate = true;
                CalendarViewModel.ToUpdate = true;
                WhatToSeeViewModel.ToUpdate = true;

                // The pop is not awaited, so IsBusy is reset right away.
                PopAsync();
            }
            IsBusy = false;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            if (ToUpdate)
            {
                // Show is an auto-property, so the change is raised by hand. Clearing the flag
                // makes later appearances skip the reload.
                Show = GetTvShowFromLocalId(Show.idLocal);
                OnPropertyChanged("Show");
                ToUpdate = false;
            }
        }
    }
}
