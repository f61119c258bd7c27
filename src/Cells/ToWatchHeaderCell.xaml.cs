/*
 * Group header on the to-watch list that shows a series name and an expand or closed icon. The
 * group key is a local show id, used to look up the show. Tapping flips the show's collapsed flag,
 * saves it and asks WhatToSeeViewModel to reload that show's episodes.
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
    public partial class ToWatchHeaderCell : ContentView
    {
        private Show currentShow;
        public ToWatchHeaderCell()
        {
            InitializeComponent();
            BindingContextChanged += ToWatchHeaderCell_BindingContextChanged;
        }

        private void ToWatchHeaderCell_BindingContextChanged(object sender, EventArgs e)
        {
            var group = BindingContext as Grouping<int, Episode>;
            if (group != null)
            {
                // If no show matches the key, the title and icon are left unchanged, and tapping
                // does nothing.
                currentShow = LocalData.GetTvShowFromLocalId(group.Key);
                if (currentShow != null)
                {
                    title.Text = currentShow.name;
                    // A group with no episodes gets the closed icon, and any other group gets the
                    // expand icon.
                    img.Source = (group.Count == 0) ? ImageSource.FromResource("TvSeriesBook.Assets.closed.png", App.assembly) : ImageSource.FromResource("TvSeriesBook.Assets.expand.png", App.assembly);
                }
            }
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if(currentShow!=null)
            {
                // The flag is saved before the reload, so the reload reads the new state.
                currentShow.IsCollapsed =!currentShow.IsCollapsed;
                SqlHelper.SaveShow(currentShow);
                (Parent.BindingContext as WhatToSeeViewModel).ReloadEpisodes(currentShow.idLocal);
            }
        }


    }
}
