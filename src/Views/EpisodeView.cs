/*
 * Builds the popup card that shows one episode, with all its text and images bound to the view
 * model passed in, so the view itself holds no episode data. The card is a themed Frame containing
 * a close icon and a scroll view. The scroll view wraps a gray inner frame with a header row (show
 * thumbnail or circle text, then show name, episode name, info and date) above an optional episode
 * image and the HTML summary. Settings.ShowImages picks between image and text-only variants, and
 * several MyController flags tune margins, image decoding and layout flattening.
 */
using System;
using TvSeriesBook.Helpers;
using TvSeriesBook.Interfaces;
using TvSeriesBook.Themes;
using Xamarin.Forms;
using TvSeriesBook.Controls;
using FFImageLoading.Forms;
using TvSeriesBook.Converters;
using Rg.Plugins.Popup.Extensions;

namespace TvSeriesBook.Views
{
    public class EpisodeView : Frame
    {
        /// <summary>
        /// The context becomes the BindingContext, and every binding path set in SetLayout, such as
        /// "Show.medium" or "Episode.summary", is resolved against it.
        /// </summary>
        public EpisodeView(IBaseViewModel context)
        {
            BindingContext = context;
            SetLayout();
        }
        void SetLayout()
        {
            BackgroundColor = MyThemeSelector.Instance.GetBackgroundColor();
            // UseFrame makes the card fill the popup edge to edge; otherwise it floats centered
            // with a 20-unit margin and a 1-unit padding.
            if (MyController.UseFrame)
            {
                Margin = 0;
                Padding = 0;
                VerticalOptions = LayoutOptions.FillAndExpand;
            }
            else
            {
                Margin = 20;
                Padding = 1;
                VerticalOptions = LayoutOptions.CenterAndExpand;
            }
            HasShadow = true;
            CornerRadius = 10;

            var mainStackLayout = new StackLayout();
            Content = mainStackLayout;

            // The close icon is loaded from an embedded resource in App.assembly and aligned to
            // the top-right of the card.
            var closeBtn = MyUiLibrarySL.AddImage(ImageSource.FromResource("TvSeriesBook.Assets.confirm.png", App.assembly), LayoutOptions.End, LayoutOptions.Start, Aspect.AspectFill);
            // The scaled size is truncated to whole pixels by the int cast, and the same value is
            // used for width and height, so the icon stays square.
            var size = (int)MyUiUtils.GetInHPixel(45);
            closeBtn.WidthRequest = size;
            closeBtn.HeightRequest = size;
            mainStackLayout.Children.Add(closeBtn);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            // Closes the topmost popup without awaiting it, so the handler returns at once and a
            // double tap can request a second pop.
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Navigation.PopPopupAsync();
            };
            closeBtn.GestureRecognizers.Add(tapGestureRecognizer);

            // Only the inner frame scrolls, so the close icon stays fixed above a long summary.
            var scrollView = new ScrollView() {  };
            mainStackLayout.Children.Add(scrollView);


            var stackLayout = new StackLayout();
            var tabLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
            stackLayout.Children.Add(tabLayout);

            // With a gray background and 2 units of padding, the inner frame shows a thin gray
            // border around the header and summary.
            var frameSpacer = 2;
            Frame frame = new Frame
            {
                Content = stackLayout,
                Padding = frameSpacer,
                Margin = frameSpacer,
                BackgroundColor = Color.FromRgb(100, 100, 100),
                HasShadow = true,
                CornerRadius = 10,
            };
            scrollView.Content = frame;

            var showLayout = new StackLayout() { Orientation = StackOrientation.Vertical };

            // The thumbnail is cached for 30 days and is not retried if it fails to load, since
            // RetryCount is 0.
            if (Settings.ShowImages)
            {
                CachedImage image = new CachedImage()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = MyUiUtils.GetInWPixel(110),
                    HeightRequest = MyUiUtils.GetInWPixel(110),
                    CacheDuration = TimeSpan.FromDays(30),
                    DownsampleToViewSize = MyController.DownsampleToViewSize,
                    RetryCount = 0,
                    RetryDelay = 250,
                    BitmapOptimizations = MyController.BitmapOptimizations,
                    Margin = new Thickness(2),
                };
                image.SetBinding(CachedImage.SourceProperty, "Show.medium");
                tabLayout.Children.Add(image);
            }
            else
            {
                // Without images, CircleText3 gets the same image path plus the show name as its
                // text, so the header keeps a 110-unit placeholder of the same size.
                var txtImage = new CircleText3()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = MyUiUtils.GetInWPixel(110),
                    HeightRequest = MyUiUtils.GetInWPixel(110),
                };
                txtImage.SetBinding(CircleText3.SourceProperty, "Show.medium");
                txtImage.SetBinding(CircleText3.TextProperty, "Show.name");
                tabLayout.Children.Add(txtImage);
            }

            tabLayout.Children.Add(showLayout);

            // Each label is created with an empty initial text and a binding-like path, then its
            // Font is overwritten right away. The two title labels are bold and the info and date
            // labels use the regular weight.
            MyUiLibrarySL.AddLabel("", MyThemeSelector.Instance.GetTitleTextColor(), LayoutOptions.Start, LayoutOptions.Center, 16d, new Thickness(2), TextAlignment.Start, "Show.name", null, showLayout)
                .Font = Font.SystemFontOfSize(NamedSize.Default, FontAttributes.Bold);
            MyUiLibrarySL.AddLabel("", MyThemeSelector.Instance.GetTitleTextColor(), LayoutOptions.Start, LayoutOptions.Center, 16d, new Thickness(2), TextAlignment.Start, "Episode.name", null, showLayout)
                .Font = Font.SystemFontOfSize(NamedSize.Default, FontAttributes.Bold);

            MyUiLibrarySL.AddLabel("", MyThemeSelector.Instance.GetTextColor(), LayoutOptions.Start, LayoutOptions.Center, 16d, new Thickness(2), TextAlignment.Start, "EpisodeInfo", null, showLayout)
                .Font = Font.SystemFontOfSize(NamedSize.Default);
            MyUiLibrarySL.AddLabel("", MyThemeSelector.Instance.GetTextColor(), LayoutOptions.Start, LayoutOptions.Center, 16d, new Thickness(2), TextAlignment.Start, "EpisodeDate", null, showLayout)
                .Font = Font.SystemFontOfSize(NamedSize.Default);

            // The large episode image has no size request, so its size comes from the layout and
            // the loaded source. BitmapOptimizations is fixed to true here instead of following
            // MyController.
            if (Settings.ShowImages)
            {
                var episodeImage = new CachedImage()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    CacheDuration = TimeSpan.FromDays(30),
                    DownsampleToViewSize = MyController.DownsampleToViewSize,
                    RetryCount = 0,
                    RetryDelay = 250,
                    BitmapOptimizations = true,
                    Margin = new Thickness(2),
                };
                episodeImage.SetBinding(CachedImage.SourceProperty, "Episode.original");
                // The image's visibility is bound to the same path through
                // NullVisibilityConverter, so it follows whether Episode.original has a value and
                // does not leave an empty gap.
                episodeImage.SetBinding(CachedImage.IsVisibleProperty, "Episode.original", BindingMode.OneWay, new NullVisibilityConverter());
                stackLayout.Children.Add(episodeImage);
            }

            // The summary uses a fixed white title color instead of the theme color, and is bound
            // as HTML through AddHtmlLabel.
            MyUiLibrarySL.AddHtmlLabel("", MyTheme.GetTitleColorWhite(), LayoutOptions.Start, LayoutOptions.Start, 16d, new Thickness(2), TextAlignment.Start, "Episode.summary", null, stackLayout)
                .Font = Font.SystemFontOfSize(NamedSize.Default);

            // Headless layouts are left out of the native view tree to save renderers. This only
            // suits tabLayout and showLayout because neither has a background or gestures.
            if (MyController.UseCompressedLayout)
            {
                tabLayout.SetValue(CompressedLayout.IsHeadlessProperty, true);
                showLayout.SetValue(CompressedLayout.IsHeadlessProperty, true);
            }
        }
    }
}
