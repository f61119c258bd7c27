/*
 * Draws a fixed 100 by 100 framed circle in the theme's colours with a bold centred label. The
 * label's text is kept in step with the Text property through its change callback. Only Text
 * affects what is drawn; nothing here reads Source.
 */
using System.Linq;
using TvSeriesBook.Themes;
using Xamarin.Forms;

namespace TvSeriesBook.Controls
{
    /// <summary>
    /// Stands in for a poster when images are off: a circle lettered with the initials of Text.
    /// Source holds the poster's address for the cells that bind it.
    /// </summary>
    public class CircleText3 : ContentView
    {
        /// <summary>
        /// The callback runs only when the value changes, so a Text left at its null default never
        /// calls SetInitials and the label stays empty.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(CircleText3), null,
                propertyChanged: (bindable, oldValue, newValue) => ((CircleText3)bindable).SetInitials());

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(CircleText3));

        private readonly Label _initials;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public CircleText3()
        {
            _initials = new Label
            {
                TextColor = MyThemeSelector.Instance.GetTitleTextColor(),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            // A corner radius of 50 on a 100 by 100 frame, half its size, rounds the square into a
            // circle.
            Content = new Frame
            {
                Content = _initials,
                CornerRadius = 50,
                BackgroundColor = MyThemeSelector.Instance.GetOverlayCircleColor(),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 100,
                HeightRequest = 100
            };
        }

        private void SetInitials()
        {
            // Removing empty entries means leading, trailing or repeated spaces give no empty
            // words, so w[0] below always exists.
            var words = (Text ?? "").Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            // At most the first two words give a letter each, e.g. "breaking bad tv" gives "BB";
            // one word gives one letter, and null or blank text gives an empty label.
            _initials.Text = new string(words.Take(2).Select(w => char.ToUpperInvariant(w[0])).ToArray());
        }
    }
}
