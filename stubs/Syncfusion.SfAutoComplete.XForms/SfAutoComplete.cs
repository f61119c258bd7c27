// Stand-in for the Syncfusion SfAutoComplete control for Xamarin.Forms: keeps the text, filters the
// data source into suggestions and reports the picked one, which closes the suggestions. It is not
// the real library and draws no drop-down.
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.SfAutoComplete.XForms
{
    public enum SuggestionMode
    {
        StartsWith,
        Contains
    }

    public enum AutoCompleteMode
    {
        Suggest,
        Append,
        SuggestAppend
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public object Value { get; set; }
    }

    public class SfAutoComplete : View
    {
        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfAutoComplete),
                propertyChanged: (bindable, oldValue, newValue) => ((SfAutoComplete)bindable).Filter());

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfAutoComplete), null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((SfAutoComplete)bindable).Filter());

        private object _selectedItem;

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable DataSource
        {
            get { return (IEnumerable)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public IList<object> FilteredItems { get; private set; } = new List<object>();

        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                Text = DisplayValue(value);
                // A pick closes the drop-down: no suggestions until the text is typed again.
                FilteredItems = new List<object>();
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs { Value = value });
            }
        }

        /// <summary>
        /// Watermark and the settings below it are plain properties, while the Syncfusion control
        /// exposes them as bindable properties, so bindings cannot target them in this stub.
        /// </summary>
        public string Watermark { get; set; }

        public SuggestionMode SuggestionMode { get; set; } = SuggestionMode.StartsWith;

        /// <summary>
        /// Stored but never read: the Append modes do not complete the typed text here as they do
        /// in the real control.
        /// </summary>
        public AutoCompleteMode AutoCompleteMode { get; set; } = AutoCompleteMode.Suggest;

        public string NoResultsFoundText { get; set; }

        public string DisplayMemberPath { get; set; }

        public Color TextColor { get; set; } = Color.Default;

        public Color ClearButtonColor { get; set; } = Color.Default;

        public int MaximumSuggestion { get; set; }

        public double DropDownItemHeight { get; set; }

        public int MinimumPrefixCharacters { get; set; } = 1;

        public string LoadMoreText { get; set; }

        public Color DropDownTextColor { get; set; } = Color.Default;

        public Color IndicatorTextColor { get; set; } = Color.Default;

        public Color NoResultsFoundTextColor { get; set; } = Color.Default;

        public Color WatermarkColor { get; set; } = Color.Default;

        public Color DropDownBackgroundColor { get; set; } = Color.Default;

        public Color HighlightedTextColor { get; set; } = Color.Default;

        public FontAttributes HighlightedTextFontAttributes { get; set; }

        public DataTemplate ItemTemplate { get; set; }

        private void Filter()
        {
            var items = new List<object>();
            var text = Text ?? "";
            if (DataSource != null && text.Length >= MinimumPrefixCharacters)
            {
                foreach (var item in DataSource)
                {
                    if (MaximumSuggestion > 0 && items.Count >= MaximumSuggestion)
                    {
                        break;
                    }
                    if (Matches(DisplayValue(item), text))
                    {
                        items.Add(item);
                    }
                }
            }
            FilteredItems = items;
        }

        private bool Matches(string value, string text)
        {
            if (SuggestionMode == SuggestionMode.Contains)
            {
                return value.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
            }
            return value.StartsWith(text, StringComparison.OrdinalIgnoreCase);
        }

        private string DisplayValue(object item)
        {
            if (item == null)
            {
                return "";
            }
            if (string.IsNullOrEmpty(DisplayMemberPath))
            {
                return item.ToString() ?? "";
            }
            var property = item.GetType().GetProperty(DisplayMemberPath);
            return property?.GetValue(item)?.ToString() ?? "";
        }
    }
}
