/*
 * Shows the details of one web-service show, picked by the id given at construction, and lets the
 * user add it to the local list. Each time the page appears, OnAppearing fetches the show, builds
 * the genre line, checks whether it is already stored and fetches the previous and next episodes
 * from the show's links. Follow and the toolbar's RightClick share one path: it saves the show and
 * its episodes, clears the search tab, flags other view models and returns to the first tab.
 */
using System;
using TvSeriesBook.Helper;
using TvSeriesBook.Models.TvShow;
using TvSeriesBook.Views;
using Xamarin.Forms;

namespace TvSeriesBook.ViewModels
{
	public class ShowViewModel : BaseViewModel
	{
		private readonly int _showId;
		private Show _show;
		private string _genres;
		private bool _isPresent;
        private bool _canShowImages;

        public Show Show
		{
			get => _show;
            set
			{
				_show = value;
				OnPropertyChanged("Show");
            }
		}

		public Episode PrevEpisode { get; private set; }
		public Episode NextEpisode { get; private set; }

		public Command FollowCommand { get; set; }
		public Command GoToCastCommand { get; protected set; }

		public bool IsPresent
		{
			get => _isPresent;
            set
			{
				_isPresent = value;
				OnPropertyChanged("IsPresent");
            }
        }

		public string Genres
		{
			get => _genres;
            set
			{
				_genres = value;
				OnPropertyChanged("Genres");
            }
        }

        public bool CanShowImages
        {
            get => _canShowImages;
            set
            {
                _canShowImages = value;
                OnPropertyChanged("CanShowImages");
            }
        }

        public ShowViewModel(int showId)
		{
			_showId = showId;
			FollowCommand = new Command(Follow, () => !IsBusy);
			GoToCastCommand = new Command(GoToCast, () => !IsBusy);
        }

		public override void ResetCommand()
		{
			base.ResetCommand();
			FollowCommand.ChangeCanExecute();
			GoToCastCommand.ChangeCanExecute();
        }

		private void Follow()
		{
			// The command routes to RightClick so both entry points share the save flow.
			RightClick();
        }

		public override async void OnAppearing()
		{
			base.OnAppearing();
			DialogHelper.ShowLoading();
			// On a null result the page is popped after the alert and the rest of the method does
			// not run.
			Show = await WsData.GetShow(_showId);
			if (Show == null)
			{
				DialogHelper.HideLoading();
				await DialogHelper.ShowAlertAsync("Attention", "Connection not available. Try again", "Ok");
				await PopAsync();
				return;
			}
			Show.medium = Show.image?.medium;
			Page.Title = Show.name;
			CanShowImages = Helpers.Settings.ShowImages;
			IsPresent = await LocalData.IsShowAlreadyPresentAsync(Show.id);
			// Genres are joined after the AppResources.Genres prefix and ": ", and the trailing
			// comma is cut; e.g. Drama and Crime give the prefix plus ": Drama,Crime".
			if (Show.genres.Count > 0)
			{
				var hasGenres = false;
				Genres = AppResources.Genres + ": ";
				foreach (var g in Show.genres)
				{
					Genres += g + ",";
					hasGenres = true;
				}

				if (hasGenres)
					Genres = Genres.Substring(0, Genres.Length - 1);
			}

			if (Show._links?.previousepisode != null)
			{
				PrevEpisode = await WsData.GetEpisode(Show._links.previousepisode.href);
				// PrevEpisode and NextEpisode have plain private setters, so PropertyChanged is
				// raised here by hand.
				OnPropertyChanged("PrevEpisode");
			}

			if (Show._links?.nextepisode != null)
			{
				NextEpisode = await WsData.GetEpisode(Show._links.nextepisode.href);
				OnPropertyChanged("NextEpisode");
			}

			DialogHelper.HideLoading();
		}

		public override async void RightClick()
		{
			IsBusy = true;
			if (await DialogHelper.ShowConfirmAsync(Show.name, AppResources.AddToYourList, AppResources.Yes, AppResources.No))
			{
				DialogHelper.ShowLoading("");
				// Episodes are fetched and synced only when SaveShow returns more than 0; once the
				// user confirms, the search tab is reset and the view models are flagged either
				// way.
				if (SqlHelper.SaveShow(Show) > 0)
				{
					var episodesData = await WsData.GetEpisodes(Show.id);
					await SqlHelper.SyncEpisodesAsync(Show.idLocal, episodesData);
					await LocalData.UpdateTvShowDataAsync(Show.idLocal);
				}

				DialogHelper.HideLoading();

				// Expects the tab page's second child to be the SearchSeriesPage; both its filter
				// and its search text are emptied.
				var searchPage = App.TabPage.Children[1] as SearchSeriesPage;
                ((SearchSeriesViewModel)searchPage.BaseViewModel).Filter = "";

				((SearchSeriesViewModel)App.TabPage.Children[1].BindingContext).SearchText = "";
				MainViewModel.ToUpdate = true;
				CalendarViewModel.ToUpdate = true;
				WhatToSeeViewModel.ToUpdate = true;
				App.TabPage.CurrentPage = App.TabPage.Children[0];
				PopToRootAsync(true);
			}

			IsBusy = false;
		}

		private async void GoToCast()
		{
			IsBusy = true;

			await PushAsync(PageFactory.GetCastPage(Show));
			IsBusy = false;
        }
	}
}
