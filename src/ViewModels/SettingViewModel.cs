/*
 * Lets the user edit app-wide display and search settings, writing each change straight into
 * Settings as it is made, while keeping a snapshot of every value read when the view model is
 * built. BackClick writes that snapshot back to Settings and closes the modal page, so leaving
 * that way undoes the edits. RightClick keeps the edits and compares the current Settings with the
 * snapshot to decide which other view models to flag for refresh. ReloadTvSeriesList rebuilds the
 * local ShowMini table page by page from the web service on a background task and sets a flag that
 * RightClick reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using TvSeriesBook.Helper;
using TvSeriesBook.Helpers;
using TvSeriesBook.Models.TvShow;
using static TvSeriesBook.Pages.Enums;
using Xamarin.Forms;

namespace TvSeriesBook.ViewModels
{
    public class SettingViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so these hold the layout and filter read by the most recently constructed
        /// instance and are shared by all instances; BackClick restores Settings from them.
        /// </summary>
        public static LayoutOption PrevLayoutOption;
        public static FilterOption PrevFilterOption;

        private LayoutOption _layoutOptions;
        private FilterOption _filterOption;

        public LayoutOption LayoutOptions
        {
            get => _layoutOptions;
            set
            {
                // NotSet is never stored, so a picker with no selection cannot wipe the saved
                // option.
                if (value == LayoutOption.NotSet)
                    return;
                // Unchanged values return early, so reselecting the current option neither
                // rewrites Settings nor raises PropertyChanged or calls ResetCommand.
                if (value == _layoutOptions)
                    return;
                _layoutOptions = value;
                Settings.LayoutSetting = _layoutOptions;
                OnPropertyChanged("LayoutOptions");
                ResetCommand();
            }
        }

        public FilterOption FilterOption
        {
            get => _filterOption;
            set
            {
                // Same guards as LayoutOptions: NotSet and unchanged values are ignored.
                if (value == FilterOption.NotSet)
                    return;
                if (value == _filterOption)
                    return;
                _filterOption = value;
                Settings.FilterSetting = _filterOption;
                OnPropertyChanged("FilterOption");
                ResetCommand();
            }
        }

        private string _filter;

        private bool _addLocalSearch;
        /// <summary>
        /// The Prev values are the Settings read in the constructor; BackClick writes them back and
        /// RightClick compares against them.
        /// </summary>
        private readonly bool PrevLocalSearch;
        private bool _showOnlyToSee;

        /// <summary>
        /// Set by the background reload only after its loop ends; RightClick flags the search view
        /// model only if this is already true, so a reload still running when the user saves does
        /// not trigger that refresh.
        /// </summary>
        private bool listReloaded;
        private readonly bool PrevShowImages;
        private readonly bool PrevShowOnlyToSee;
        private bool _showSummary;
        public bool PrevShowSummary;
        private bool _askConfirmation;
        public bool PrevAskConfirmation;

        /// <summary>
        /// The boolean setters have no equality check: every assignment writes Settings and raises
        /// PropertyChanged, even for the same value.
        /// </summary>
        public bool AddLocalSearch
        {
            get => _addLocalSearch;
            set
            {
                _addLocalSearch = value;
                Settings.AddLocalSearch = value;
                OnPropertyChanged("AddLocalSearch");
            }
        }

        public bool ShowOnlyToSee
        {
            get => _showOnlyToSee;
            set
            {
                _showOnlyToSee = value;
                Settings.ShowOnlyToSee = value;
                OnPropertyChanged("ShowOnlyToSee");
            }
        }

        public bool ShowSummary
        {
            get => _showSummary;
            set
            {
                _showSummary = value;
                Settings.ShowSummary = value;
                OnPropertyChanged("ShowSummary");
            }
        }

        private bool _showImages;

        public bool ShowImages
        {
            get => _showImages;
            set
            {
                _showImages = value;
                Settings.ShowImages = value;
                OnPropertyChanged("ShowImages");
            }
        }

        public bool AskConfirmation
        {
            get => _askConfirmation;
            set
            {
                _askConfirmation = value;
                Settings.AskConfirmation = value;
                OnPropertyChanged("AskConfirmation");
            }
        }

        public Command ReloadTvSeriesList { get; set; }

        public SettingViewModel()
        {
            // Backing fields are filled directly instead of through the setters, so construction
            // neither writes Settings nor raises PropertyChanged, and each field starts equal to
            // its snapshot.
            PrevLayoutOption = _layoutOptions = Settings.LayoutSetting;
            PrevFilterOption = _filterOption = Settings.FilterSetting;
            PrevLocalSearch = _addLocalSearch = Settings.AddLocalSearch;
            PrevShowOnlyToSee = _showOnlyToSee = Settings.ShowOnlyToSee;
            PrevShowImages = _showImages = Settings.ShowImages;
            PrevShowSummary = _showSummary = Settings.ShowSummary;
            PrevAskConfirmation = _askConfirmation = Settings.AskConfirmation;
            ReloadTvSeriesList = new Command(ReloadTvList);
        }

        private void ReloadTvList()
        {
            // The whole download runs on a thread-pool task; showing and hiding the progress
            // dialog is sent back to the UI thread with Device.BeginInvokeOnMainThread.
            Task.Run(async () =>
            {
                Stopwatch downloadWatch = Stopwatch.StartNew();

                var pageNum = 0;
                // The table is dropped and recreated before the first request, so the old list is
                // gone even if the web service returns nothing.
                SqlHelper.Sfdb.DropTable<ShowMini>();
                SqlHelper.Sfdb.CreateTable<ShowMini>();
                // get the first page of shows
                var res = await WsData.GetAllTvSeriesList(pageNum);
                var progress = UserDialogs.Instance.Progress("Downloading Tv Series List...");
                Device.BeginInvokeOnMainThread(() =>
                {
                    progress.Show();
                });
                // Pages are requested from 0 upward until a call returns null or an empty list;
                // each page is flattened and inserted before the next one is fetched.
                while (res != null && res.Count > 0)
                {
                    Debug.WriteLine($@"Responsecount -> {res.Count}");
                    // Copies nested values into the flat fields stored in the table:
                    // rating.average into avgrating when it has a value, and image.medium and
                    // image.original when an image exists.
                    res = res.Select(c =>
                    {
                        if (c.rating.average.HasValue)
                        {
                            c.avgrating = c.rating.average.Value;
                        }

                        if (c.image != null)
                        {
                            c.medium = c.image.medium;
                            c.original = c.image.original;
                        }

                        return c;
                    }).ToList();
                    #region update offline shows

                    Stopwatch watch = Stopwatch.StartNew();

                    SqlHelper.Sfdb.InsertAll(res, typeof(ShowMini), true);

                    watch.Stop();
                    Debug.WriteLine($@"@SettingsPage - SqlHelper.Sfdb.InsertAll Timer: {watch.ElapsedMilliseconds}");

                    #endregion update offline shows

                    // try for next
                    pageNum++;
                    res = await WsData.GetAllTvSeriesList(pageNum);
                    // Progress is pageNum divided by a fixed 143, scaled to percent and truncated;
                    // for example, when pageNum reaches 72 it is (int)(72 / 143 * 100) = 50.
                    progress.PercentComplete = (int) ((pageNum / 143d * 100));
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    progress.Hide();
                });

                downloadWatch.Stop();
                Debug.WriteLine($@"@SettingsPage - WsData.GetAllTvSeriesList Timer: {downloadWatch.ElapsedMilliseconds}");
                Settings.LastListRefresh = DateTime.Now.Date;
                listReloaded = true;
            });
        }

        public override void BackClick()
        {
            // Each setter has already written to Settings, so every snapshot value is written back
            // before the modal page is popped.
            Settings.LayoutSetting = PrevLayoutOption;
            Settings.FilterSetting = PrevFilterOption;
            Settings.AddLocalSearch = PrevLocalSearch;
            Settings.ShowOnlyToSee = PrevShowOnlyToSee;
            Settings.ShowSummary = PrevShowSummary;
            Settings.AskConfirmation = PrevAskConfirmation;
            Settings.ShowImages = PrevShowImages;
            PopModalAsync(true);
        }

        public override void RightClick()
        {
            base.RightClick();
            // Dependent view models are flagged only for settings that differ from the snapshot,
            // except MainViewModel, which is flagged on every save.
            if (Settings.AddLocalSearch != PrevLocalSearch)
            {
                MainViewModel.NeedToReset = true;
            }

            if (Settings.ShowSummary != PrevShowSummary)
            {
                CalendarViewModel.ToUpdate = true;
                WhatToSeeViewModel.ToUpdate = true;
            }

            if (listReloaded)
            {
                SearchSeriesViewModel.ToUpdate = true;
            }
            MainViewModel.ToUpdate = true;
            PopAsync();
        }
    }
}
