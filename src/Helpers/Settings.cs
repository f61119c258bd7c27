/*
 * Each property reads or writes one key of the cross-platform settings store, using the property's
 * own name as the key, so renaming a property loses the value saved under its old name. A getter
 * returns its stated default while the key is absent. Enums are saved as their int values. Every
 * read and write goes straight to the store; nothing is cached here.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using static TvSeriesBook.Pages.Enums;

namespace TvSeriesBook.Helpers
{
    /// <summary>
    /// The user's settings, kept in the phone's preferences.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Looked up on each access rather than held in a field.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// -1 until the user answers the consent popup, then 1 (personalised ads) or 0.
        /// </summary>
        public static int UsePersonalizedAds
        {
            // The default of -1 tells "not yet answered" apart from both stored answers.
            get => AppSettings.GetValueOrDefault(nameof(UsePersonalizedAds), -1);
            set => AppSettings.AddOrUpdateValue(nameof(UsePersonalizedAds), value);
        }

        public static LayoutOption LayoutSetting
        {
            // Stored as an int; a stored number with no matching member still casts, giving an
            // unnamed LayoutOption value.
            get => (LayoutOption)AppSettings.GetValueOrDefault(nameof(LayoutSetting), (int)LayoutOption.NotSet);
            set => AppSettings.AddOrUpdateValue(nameof(LayoutSetting), (int)value);
        }

        public static FilterOption FilterSetting
        {
            // A fresh install starts with FilterOption.All.
            get => (FilterOption)AppSettings.GetValueOrDefault(nameof(FilterSetting), (int)FilterOption.All);
            set => AppSettings.AddOrUpdateValue(nameof(FilterSetting), (int)value);
        }

        public static bool AddLocalSearch
        {
            get => AppSettings.GetValueOrDefault(nameof(AddLocalSearch), false);
            set => AppSettings.AddOrUpdateValue(nameof(AddLocalSearch), value);
        }

        public static bool ShowImages
        {
            get => AppSettings.GetValueOrDefault(nameof(ShowImages), false);
            set => AppSettings.AddOrUpdateValue(nameof(ShowImages), value);
        }

        public static bool ShowOnlyToSee
        {
            get => AppSettings.GetValueOrDefault(nameof(ShowOnlyToSee), false);
            set => AppSettings.AddOrUpdateValue(nameof(ShowOnlyToSee), value);
        }

        public static bool ShowSummary
        {
            get => AppSettings.GetValueOrDefault(nameof(ShowSummary), false);
            set => AppSettings.AddOrUpdateValue(nameof(ShowSummary), value);
        }

        public static bool AskConfirmation
        {
            // Defaults to true, so confirmations are asked until the user turns them off.
            get => AppSettings.GetValueOrDefault(nameof(AskConfirmation), true);
            set => AppSettings.AddOrUpdateValue(nameof(AskConfirmation), value);
        }

        public static bool SortAscending
        {
            // Defaults to true, so sorting starts ascending.
            get => AppSettings.GetValueOrDefault(nameof(SortAscending), true);
            set => AppSettings.AddOrUpdateValue(nameof(SortAscending), value);
        }

        /// <summary>
        /// Stored the first time it is read.
        /// </summary>
        public static DateTime FirstInstallationDate
        {
            get
            {
                // The date is written on the first read, so it records when something first asked
                // for it, not the actual install time.
                if (!AppSettings.Contains(nameof(FirstInstallationDate)))
                {
                    AppSettings.AddOrUpdateValue(nameof(FirstInstallationDate), DateTime.Now);
                }
                return AppSettings.GetValueOrDefault(nameof(FirstInstallationDate), DateTime.Now);
            }
        }

        public static bool CanShowAskRating
        {
            // Defaults to true, so the prompt is allowed until this is set to false.
            get => AppSettings.GetValueOrDefault(nameof(CanShowAskRating), true);
            set => AppSettings.AddOrUpdateValue(nameof(CanShowAskRating), value);
        }

        public static bool HasVoted
        {
            get => AppSettings.GetValueOrDefault(nameof(HasVoted), false);
            set => AppSettings.AddOrUpdateValue(nameof(HasVoted), value);
        }

        public static DateTime LastTimeRateShowed
        {
            // DateTime.MinValue stands for "never shown" until the first dismissal writes a real
            // time.
            get => AppSettings.GetValueOrDefault(nameof(LastTimeRateShowed), DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue(nameof(LastTimeRateShowed), value);
        }

        public static DateTime LastTimeAdsClicked
        {
            // DateTime.MinValue stands for "never clicked" until a time is written.
            get => AppSettings.GetValueOrDefault(nameof(LastTimeAdsClicked), DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue(nameof(LastTimeAdsClicked), value);
        }

        public static bool IapPurchased
        {
            get => AppSettings.GetValueOrDefault(nameof(IapPurchased), false);
            set => AppSettings.AddOrUpdateValue(nameof(IapPurchased), value);
        }

        public static DateTime LastListRefresh
        {
            // DateTime.MinValue stands for "never refreshed" until a time is written.
            get => AppSettings.GetValueOrDefault(nameof(LastListRefresh), DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue(nameof(LastListRefresh), value);
        }
    }
}
