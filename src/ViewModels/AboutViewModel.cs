namespace TvSeriesBook.ViewModels
{
    /// <summary>
    /// Text of the about page.
    /// </summary>
    public class AboutViewModel : BaseViewModel
    {
        public string AppTitle => MyController.AppTitle;
    }
}
