// Stand-in for the Rg.Plugins.Popup library: INavigation shortcuts that hand on to
// PopupNavigation.Instance. It is not the real library.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation nav, PopupPage page, bool animate = true)
        {
            return PopupNavigation.Instance.PushAsync(page, animate);
        }

        public static Task PopPopupAsync(this INavigation nav, bool animate = true)
        {
            return PopupNavigation.Instance.PopAsync(animate);
        }
    }
}
