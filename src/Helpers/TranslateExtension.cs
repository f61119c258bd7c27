using System;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TvSeriesBook.Helpers
{
    /// <summary>
    /// {helpers:Translate Text=Key} gives the resource text of Key in the phone's language.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";

            return AppResources.ResourceManager.GetString(Text, CrossMultilingual.Current.CurrentCultureInfo) ?? Text;
        }
    }
}
