// Stand-in for the Rg.Plugins.Popup library: keeps the stack of open popups and runs their
// appearing and disappearing steps. It is not the real library and shows nothing on screen.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        private static readonly PopupStackNavigation Stack = new PopupStackNavigation();

        public static IPopupNavigation Instance => Stack;

        internal static void Remove(PopupPage page)
        {
            Stack.Remove(page);
        }
    }

    internal class PopupStackNavigation : IPopupNavigation
    {
        private readonly List<PopupPage> _stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get
            {
                lock (_stack)
                {
                    return _stack.ToArray();
                }
            }
        }

        /// <summary>
        /// The animate flag is ignored and the returned task is already complete, whereas the
        /// library plays the popup's animations and awaits them.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (Application.Current != null)
            {
                page.Parent = Application.Current;
            }
            lock (_stack)
            {
                _stack.Add(page);
            }
            page.SendAppearing();
            page.AfterAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage page;
            lock (_stack)
            {
                if (_stack.Count == 0)
                {
                    return Task.CompletedTask;
                }
                page = _stack[_stack.Count - 1];
            }
            Remove(page);
            return Task.CompletedTask;
        }

        internal void Remove(PopupPage page)
        {
            lock (_stack)
            {
                if (!_stack.Remove(page))
                {
                    return;
                }
            }
            page.BeforeDisappearing();
            page.SendDisappearing();
        }
    }
}
