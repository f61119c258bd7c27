using TvSeriesBook.Interfaces;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowEpisodesPage : BasePage
    {
        /// <summary>
        /// The context must be a ShowEpisodesViewModel: the header and episode cells reload the
        /// list through it.
        /// </summary>
        public ShowEpisodesPage(IBaseViewModel context) : base(context)
        {
            InitializeComponent();
        }
    }
}
