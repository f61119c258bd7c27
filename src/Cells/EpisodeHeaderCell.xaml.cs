/*
 * Header for one season's episode group, with a switch that marks the whole season as watched or
 * not watched. When the binding context changes, the switch state and visibility are derived from
 * the group's episodes. Toggling the switch asks for confirmation, then writes the change to the
 * local database and refreshes the parent list. prevValue holds the last state derived from the
 * data, so changes the code makes to the switch itself are ignored by the toggle handler.
 */
using System;
using TvSeriesBook.Helper;
using TvSeriesBook.Models.TvShow;
using TvSeriesBook.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EpisodeHeaderCell : ContentView
    {
        private Grouping<string, Episode> currentGroup;
        private bool prevValue = false;

        public EpisodeHeaderCell()
        {
            InitializeComponent();
            BindingContextChanged += EpisodeHeaderCell_BindingContextChanged;
        }

        private void EpisodeHeaderCell_BindingContextChanged(object sender, EventArgs e)
        {
            // A context of any other type leaves the previous switch state untouched.
            currentGroup = BindingContext as Grouping<string, Episode>;
            if (currentGroup != null)
            {
                bool visto = true;
                bool visible = true;
                // Example: three episodes, two seen and one unseen, give visto false, so the
                // switch is off. An empty group leaves the switch as it was and makes it visible.
                foreach (var ep in currentGroup)
                {
                    if (ep.airstamp == null || (ep.airdate != null && ep.airstamp.Value.Date > DateTime.Now.Date))
                        visible = false;
                    if (!ep.Visto)
                        visto = false;
                    // prevValue is set before IsToggled so the Toggled event this raises returns
                    // early in SwitchSeen_OnToggled instead of opening a dialog.
                    prevValue = visto;
                    switchSeen.IsToggled = visto;
                }
                switchSeen.IsVisible = visible;
            }
        }

        async void SwitchSeen_OnToggled(object sender, ToggledEventArgs e)
        {
            var bConferma = true;
            // An equal value means the code changed the switch, not the user.
            if (prevValue == switchSeen.IsToggled)
                return;

            if (e.Value)
            {
                bConferma = await DialogHelper.ShowConfirmAsync(AppResources.Confirm, AppResources.HaveYouWatchedAllSeason, AppResources.Yes, AppResources.No);
            }
            else
            {
                bConferma = await DialogHelper.ShowConfirmAsync(AppResources.Confirm, AppResources.WantToSetSeasonNotSeen, AppResources.Yes, AppResources.No);
            }
            // Checked again after the dialog because the binding may have changed while it was
            // open.
            if (prevValue != switchSeen.IsToggled && currentGroup != null)
            {
                if (bConferma)
                {
                    DialogHelper.ShowLoading("", false);
                    foreach (var oEp in currentGroup)
                    {
                        // Only episodes with both dates and an airstamp strictly before today
                        // change, so episodes airing today keep their flag.
                        if (oEp.airstamp != null && oEp.airdate != null && oEp.airstamp.Value.Date < DateTime.Now.Date)
                            oEp.Visto = switchSeen.IsToggled;
                    }
                    await SqlHelper.SfdbAsync.UpdateAllAsync(currentGroup);
                    await LocalData.UpdateTvShowDataAsync(currentGroup[0].ShowIdLocal);
                    MainViewModel.ToUpdate = CalendarViewModel.ToUpdate = WhatToSeeViewModel.ToUpdate = true;
                    DialogHelper.HideLoading();
                    (Parent.BindingContext as ShowEpisodesViewModel).ReloadEpisodes();
                }
                else
                {
                    // Restores the previous position, which equals prevValue, so the resulting
                    // Toggled event returns early.
                    switchSeen.IsToggled = !e.Value;
                }
            }
        }
    }
}
