/*
 * Shows a single image in a popup card that the user can close. The caller supplies the
 * ImageSource directly, and no binding context is used. The card uses the same themed frame and
 * close-icon setup as the episode popup, then places the image inside a gray-bordered inner frame
 * that fills the remaining space. MyController flags decide whether the poster is blurred and
 * clipped to a circle.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Rg.Plugins.Popup.Extensions;
using System;
using TvSeriesBook.Helpers;
using TvSeriesBook.Themes;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TvSeriesBook.Views
{
    class ImagePageView : Frame
    {
        public ImagePageView(ImageSource imgSource)
        {
            SetLayout(imgSource);
        }
        void SetLayout(ImageSource imgSource)
        {
            BackgroundColor = MyThemeSelector.Instance.GetBackgroundColor();
            // Same sizing rule as the episode card: edge to edge when UseFrame is set, otherwise
            // centered with a 20-unit margin.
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

            var stackLayout = new StackLayout();
            Content = stackLayout;

            var closeBtn = MyUiLibrarySL.AddImage(ImageSource.FromResource("TvSeriesBook.Assets.confirm.png", App.assembly), LayoutOptions.End, LayoutOptions.Start, Aspect.AspectFill);
            var size = (int)MyUiUtils.GetInHPixel(45);
            closeBtn.WidthRequest = size;
            closeBtn.HeightRequest = size;
            stackLayout.Children.Add(closeBtn);

            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                // Closes the topmost popup; the call is not awaited.
                Navigation.PopPopupAsync();
            };
            closeBtn.GestureRecognizers.Add(tapGestureRecognizer);

            //poster
            var image = new CachedImage()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                CacheDuration = TimeSpan.FromDays(30),
                DownsampleToViewSize = MyController.DownsampleToViewSize,
                RetryCount = 0,
                RetryDelay = 250,
                BitmapOptimizations = MyController.BitmapOptimizations,
                Margin = new Thickness(2),
                Source = imgSource,
            };

            // Transformations run in the order they are listed, so a circular poster is blurred
            // first and cropped second. UseCircleImages has no effect unless
            // UseTransformationsForPoster is also set.
            if (MyController.UseTransformationsForPoster)
            {
                image.Transformations.Add(new BlurredTransformation(MyController.BlurValue));
                if (MyController.UseCircleImages)
                {
                    image.Transformations.Add(new CircleTransformation());
                }
            }

            // The 2-unit padding on the gray frame forms the border around the image.
            Frame frame = new Frame
            {
                Content = image,
                Padding = 2,
                Margin = 2,
                BackgroundColor = Color.FromRgb(100, 100, 100),
                HasShadow = true,
                CornerRadius = 10,
            };
            stackLayout.Children.Add(frame);
        }
    }
}
