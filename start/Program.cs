// The start: plays the phone's part (the platform stand-in) and runs the real App. It prints
// what is shown; each input line is a user action: "back", "tab N" (of the tabs shown),
// "type TEXT" (into the page's search box), "offline" or "online" (the phone's network), or the
// text shown on what to tap (a toolbar item, a suggestion, a button, a link, a list item, a
// poster "[image NAME]", the banner "[ad]", or the label of a switch to flip, or any text of a
// list item with a switch). A confirmation takes the next line, "y" or "n". It runs until its
// input closes or the app closes.
using System;
using System.Collections.Generic;
using System.Linq;
using FFImageLoading.Forms;
using MarcTron.Plugin.Controls;
using Rg.Plugins.Popup.Services;
using Syncfusion.SfAutoComplete.XForms;
using TvSeriesBook;
using Xamarin.Essentials;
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
    {
        if (!Phone.Platform.Back())
            break;
    }
    else if (line == "offline" || line == "online")
        Connectivity.NetworkAccess = line == "online" ? NetworkAccess.Internet : NetworkAccess.None;
    else if (line.StartsWith("tab ") && int.TryParse(line.Substring(4), out var tab) &&
             ((NavigationPage)app.MainPage).CurrentPage is TabbedPage tabs)
        tabs.CurrentPage = tabs.Children[tab];
    else if (line.StartsWith("type "))
        Type(line.Substring(5));
    else
        Tap(line);
    System.Threading.Thread.Sleep(500);
    Show();
}

static Page Top() => PopupNavigation.Instance.PopupStack.LastOrDefault() ?? Phone.Platform.VisiblePage;

static IEnumerable<Element> Shown() => Top().LogicalChildren.SelectMany(Descendants);

static void Show()
{
    var texts = Shown().Select(Text).Concat(Suggestions().Select(Display)).Where(t => !string.IsNullOrEmpty(t));
    Console.WriteLine($"[shown] {Top().Title ?? Top().GetType().Name}: " + string.Join(" | ", texts));
}

static IEnumerable<object> Suggestions() => Shown().OfType<SfAutoComplete>().SelectMany(box => box.FilteredItems);

static string Display(object item) => item.GetType().GetProperty("name")?.GetValue(item) as string;

static void Type(string text)
{
    var box = Shown().FirstOrDefault(e => e is InputView || e is SfAutoComplete);
    if (box is InputView input)
        input.Text = text;
    else if (box is SfAutoComplete autoComplete)
        autoComplete.Text = text;
}

static void Tap(string text)
{
    var pages = new[] { ((NavigationPage)Application.Current.MainPage).CurrentPage, Phone.Platform.VisiblePage };
    var item = pages.SelectMany(p => p.ToolbarItems).FirstOrDefault(i => i.Text == text);
    if (item != null)
    {
        item.Command?.Execute(item.CommandParameter);
        return;
    }
    var suggestion = Suggestions().FirstOrDefault(x => Display(x) == text);
    if (suggestion != null)
    {
        Shown().OfType<SfAutoComplete>().First().SelectedItem = suggestion;
        return;
    }
    for (var e = Shown().FirstOrDefault(x => Text(x) == text); e != null; e = e.Parent)
    {
        if (e is Button button)
        {
            button.SendClicked();
            return;
        }
        var taps = (e as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
        if (taps?.Count > 0)
        {
            taps.ForEach(t => t.SendTapped((View)e));
            return;
        }
        if (e is MTAdView ad)
        {
            ad.OnAdsOpened();
            return;
        }
        IEnumerable<Element> row = e.Parent is ItemsView ? Descendants(e) : (e as Layout<View>)?.Children;
        if (row?.OfType<Switch>().FirstOrDefault() is Switch flip)
        {
            flip.IsToggled = !flip.IsToggled;
            return;
        }
        if (e.Parent is SelectableItemsView list)
        {
            list.SelectedItem = e.BindingContext;
            return;
        }
    }
    Console.WriteLine($"[input] nothing to tap: {text}");
}

static string Text(Element e) => e switch
{
    Label label => label.Text,
    Button button => button.Text,
    CachedImage { Source: UriImageSource image } => $"[image {image.Uri.Segments.Last()}]",
    MTAdView => "[ad]",
    _ => null
};

static IEnumerable<Element> Descendants(Element e)
{
    if (e is VisualElement visual && !visual.IsVisible)
        return Enumerable.Empty<Element>();
    var children = e is ItemsView list ? Phone.Platform.Items(list) : e.LogicalChildren.AsEnumerable();
    return new[] { e }.Concat(children.SelectMany(Descendants));
}
