using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TvSeriesBook.Helper
{
    /// <summary>
    /// A group of a grouped list: its key and its items.
    /// </summary>
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public K Key { get; private set; }

        public Grouping(K key, IEnumerable<T> items) : base(items)
        {
            Key = key;
        }
    }
}
