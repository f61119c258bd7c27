/*
 * Static wrappers over the UserDialogs singleton, mostly passing their arguments straight through.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;

namespace TvSeriesBook.Helper
{
    /// <summary>
    /// The app's loading indicator, toasts, confirmations and alerts.
    /// </summary>
    public static class DialogHelper
    {
        public static void ShowLoading(string text = "", bool useMask = true)
        {
            // True blocks the screen behind the spinner with a black mask; false shows the spinner
            // with no mask.
            UserDialogs.Instance.ShowLoading(text, useMask ? MaskType.Black : MaskType.None);
        }

        public static void HideLoading()
        {
            UserDialogs.Instance.HideLoading();
        }

        public static void ShowToast(string message, int milliseconds)
        {
            // The duration is taken in milliseconds and turned into a TimeSpan.
            UserDialogs.Instance.Toast(message, TimeSpan.FromMilliseconds(milliseconds));
        }

        public static Task<bool> ShowConfirmAsync(string title, string message, string okText, string cancelText)
        {
            // These wrappers take the title first but UserDialogs takes the message first, so the
            // two are swapped here and in ShowAlertAsync.
            return UserDialogs.Instance.ConfirmAsync(message, title, okText, cancelText);
        }

        public static Task ShowAlertAsync(string title, string message, string okText)
        {
            return UserDialogs.Instance.AlertAsync(message, title, okText);
        }
    }
}
