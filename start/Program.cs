// The start: plays the phone's part (the platform stand-in) and runs the real App. It prints
// what is shown; each input line is a user action: "back", "tab N" (0-3), or the text of a
// button or label to tap. It runs until its input closes.
using System;
using System.Linq;
using Rg.Plugins.Popup.Services;
using TvSeriesBook;
using Xamarin.Forms;

Phone.Platform.Init();
var app = new App();
Phone.Platform.Start(app);
Console.WriteLine("[tabs] " + string.Join(" | ", App.TabPage.Children.Select(p => p.Title)));
Show();

string line;
while ((line = Console.ReadLine()) != null)
{
    if (line == "back")
        Phone.Platform.Back();
    else if (line.StartsWith("tab ") && int.TryParse(line.Substring(4), out var tab))
        App.TabPage.CurrentPage = App.TabPage.Children[tab];
    else
        Tap(line);
    Show();
}

static Page Top() => PopupNavigation.Instance.PopupStack.LastOrDefault() ?? Phone.Platform.VisiblePage;

static void Show()
{
    var texts = Top().LogicalChildren.SelectMany(Descendants).Select(Text).Where(t => !string.IsNullOrEmpty(t));
    Console.WriteLine($"[shown] {Top().Title ?? Top().GetType().Name}: " + string.Join(" | ", texts));
}

static void Tap(string text)
{
    var element = Top().LogicalChildren.SelectMany(Descendants).FirstOrDefault(e => Text(e) == text);
    if (element is Button button)
        button.SendClicked();
    else if (element is View view)
        foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
            tap.SendTapped(view);
    else
        Console.WriteLine($"[input] nothing to tap: {text}");
}

static string Text(Element e) => e is Label label ? label.Text : (e as Button)?.Text;

static System.Collections.Generic.IEnumerable<Element> Descendants(Element e) =>
    new[] { e }.Concat(e.LogicalChildren.SelectMany(Descendants));
