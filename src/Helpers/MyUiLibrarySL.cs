/*
 * Creates Xamarin.Forms controls with their common properties set in a single call, taking sizes
 * through MyUiUtils and defaults from MyTheme. The label helpers scale their margins, can bind
 * their text and can attach the label to a parent StackLayout; the other helpers only return the
 * control for the caller to place.
 */
using Plugin.Multilingual;
using Syncfusion.SfAutoComplete.XForms;
using TvSeriesBook.Themes;
using Xamarin.Forms;


namespace TvSeriesBook.Helpers
{
    public static class MyUiLibrarySL
    {
        /// <summary>
        /// Builds a plain-text label. The left and right margins go through GetInWPixel and the top
        /// and bottom margins through GetInHPixel before use.
        /// </summary>
        public static Label AddLabel(string text,Color textColor, LayoutOptions hlayout, LayoutOptions vlayout, double fontSize, Thickness margin, TextAlignment talign = TextAlignment.Center,string binding=null, string stringFormat=null, StackLayout parentView=null)
        {
            margin=new Thickness(MyUiUtils.GetInWPixel(margin.Left), MyUiUtils.GetInHPixel(margin.Top), MyUiUtils.GetInWPixel(margin.Right), MyUiUtils.GetInHPixel(margin.Bottom));
            Label label=new Label
            {
                Text = text,
                TextColor = textColor,
                HorizontalOptions = hlayout,
                VerticalOptions = vlayout,
                HorizontalTextAlignment = talign,
                FontSize = fontSize,
                Margin = margin
            };
            // A non-empty binding path binds Text to that path on the binding context, with
            // stringFormat applied when one is given. A null or empty path leaves the fixed text
            // as the only content.
            if (!string.IsNullOrEmpty(binding))
            {
                  if (string.IsNullOrEmpty(stringFormat))
                  {
                      label.SetBinding(Label.TextProperty, binding);
                  }
                  else
                  {
                      label.SetBinding(Label.TextProperty, binding, stringFormat: stringFormat);
                  }
            }
            // With no parentView, the label is only returned.
            parentView?.Children.Add(label);
            return label;
        }
        
        
        /// <summary>
        /// Works like AddLabel, except that Text, including any bound value, is rendered as HTML
        /// through TextType.Html.
        /// </summary>
        public static Label AddHtmlLabel(string text,Color textColor, LayoutOptions hlayout, LayoutOptions vlayout, double fontSize, Thickness margin, TextAlignment talign = TextAlignment.Center,string binding=null, string stringFormat=null, StackLayout parentView=null)
        {
            margin=new Thickness(MyUiUtils.GetInWPixel(margin.Left), MyUiUtils.GetInHPixel(margin.Top), MyUiUtils.GetInWPixel(margin.Right), MyUiUtils.GetInHPixel(margin.Bottom));
            Label label=new Label
            {
                Text = text,
                TextColor = textColor,
                HorizontalOptions = hlayout,
                VerticalOptions = vlayout,
                HorizontalTextAlignment = talign,
                FontSize = fontSize,
                Margin = margin,
                TextType = TextType.Html
            };
            if (!string.IsNullOrEmpty(binding))
            {
                if (string.IsNullOrEmpty(stringFormat))
                {
                    label.SetBinding(Label.TextProperty, binding);
                }
                else
                {
                    label.SetBinding(Label.TextProperty, binding, stringFormat: stringFormat);
                }
            }
            parentView?.Children.Add(label);
            return label;
        }

        /// <summary>
        /// Builds a button. A heightReq or borderRadius of 0 selects MyTheme.ButtonHeight or
        /// MyTheme.BorderRadius. Either value is passed through GetInHPixel and cast to int, which
        /// drops any fraction, so 44.6 becomes 44. The margin is used as given, unlike in the label
        /// helpers.
        /// </summary>
        public static Button AddButton(string text, Color textColor, Color backColor, LayoutOptions hlayout, LayoutOptions vlayout, double fontSize,double widthReq, Thickness margin, double heightReq=0, int borderRadius=0)
        {
            Button button=new Button
            {
                Text = text,
                BackgroundColor = backColor,
                TextColor = textColor,
                HorizontalOptions = hlayout,
                VerticalOptions = vlayout,
                FontSize = fontSize,
                Margin = margin,
                HeightRequest = heightReq!=0 ? (int)MyUiUtils.GetInHPixel(heightReq) :(int) MyUiUtils.GetInHPixel(MyTheme.ButtonHeight),
                BorderRadius = borderRadius==0 ? (int) MyUiUtils.GetInHPixel(MyTheme.BorderRadius) : (int) MyUiUtils.GetInHPixel(borderRadius),
            };
            // A widthReq of 0 leaves WidthRequest at its default, so the layout decides the width.
            if (widthReq != 0)
            {
                button.WidthRequest = MyUiUtils.GetInWPixel(widthReq);
            }
            return button;
        }

        
   

        /// <summary>
        /// Width, height and margin are used as given, with no scaling.
        /// </summary>
        public static BoxView AddBoxView(Color color, int w, int h, Thickness thickness)
        {
            var boxview = new BoxView
            {
                BackgroundColor = color,
                WidthRequest = w,
                HeightRequest = h,
                Margin = thickness
            };
            return boxview;
        }
        
        
        public static Image AddImage(ImageSource img, LayoutOptions hlayout, LayoutOptions vlayout, Aspect asp = Aspect.AspectFill)
        {
            var image = new Image
            {
                Aspect = asp,
                HorizontalOptions = hlayout,
                VerticalOptions = vlayout
            };
            // A null img leaves Source unset rather than assigning null to it.
            if (img != null)
            {
                image.Source = img;
            }
            return image;
        }

        public static Switch AddSwitch(LayoutOptions hlayout, LayoutOptions vlayout)
        {
            var switchbutton = new Switch
                {HorizontalOptions = hlayout, VerticalOptions = vlayout};
            return switchbutton;
        }

       
    }
}
