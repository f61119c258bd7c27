using TvSeriesBook.Interfaces;
using TvSeriesBook.ViewModels;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WhatToSeePage : BasePage
    {
        /// <summary>
        /// Null falls back to WhatToSeeViewModel, which the header and episode cells expect as
        /// the list's binding context.
        /// </summary>
        public WhatToSeePage(IBaseViewModel context = null)
            : base(context ?? new WhatToSeeViewModel())
        {
            InitializeComponent();
        }
    }
}
