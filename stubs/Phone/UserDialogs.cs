// Stand-in for the Acr.UserDialogs library (not the real one): the dialogs are printed on the
// console, and a confirmation is answered by a line read from the console ("y" or "yes" is Yes;
// anything else, or no input at all, is No).
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        None,
        Black
    }

    public interface IProgressDialog
    {
        int PercentComplete { get; set; }

        void Show();

        void Hide();
    }

    public interface IUserDialogs
    {
        void ShowLoading(string title = null, MaskType? maskType = null);

        void HideLoading();

        void Toast(string title, TimeSpan? dismissTimer = null);

        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);

        Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null);

        IProgressDialog Progress(string title = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new ConsoleDialogs();
    }

    class ConsoleDialogs : IUserDialogs
    {
        static readonly object Gate = new object();

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            Print($"[loading] {title}");
        }

        /// <summary>
        /// Does nothing, unlike the library, where it hides the loading dialog that ShowLoading
        /// opened; ShowLoading here only prints a line and ignores maskType.
        /// </summary>
        public void HideLoading()
        {
        }

        public void Toast(string title, TimeSpan? dismissTimer = null)
        {
            Print($"[toast] {title}");
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null)
        {
            string answer;
            lock (Gate)
            {
                Console.WriteLine($"[confirm] {title}: {message} ({okText ?? "Ok"}: y / {cancelText ?? "Cancel"}: n)");
                answer = Console.In.ReadLine();
            }
            answer = answer?.Trim().ToLowerInvariant();
            return Task.FromResult(answer == "y" || answer == "yes");
        }

        /// <summary>
        /// The task completes at once instead of waiting for the user as the library's alert does,
        /// and okText and cancelToken are ignored.
        /// </summary>
        public Task AlertAsync(string message, string title = null, string okText = null, CancellationToken? cancelToken = null)
        {
            Print($"[alert] {title}: {message}");
            return Task.CompletedTask;
        }

        public IProgressDialog Progress(string title = null)
        {
            return new ConsoleProgress(title);
        }

        static void Print(string line)
        {
            lock (Gate)
            {
                Console.WriteLine(line);
            }
        }

        class ConsoleProgress : IProgressDialog
        {
            readonly string _title;
            int _percent;

            public ConsoleProgress(string title)
            {
                _title = title;
            }

            public int PercentComplete
            {
                get => _percent;
                set
                {
                    _percent = value;
                    Print($"[progress] {_title} {value}%");
                }
            }

            public void Show()
            {
                Print($"[progress] {_title}");
            }

            public void Hide()
            {
                Print($"[progress] {_title} done");
            }
        }
    }
}
