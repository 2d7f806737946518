/*
 * An ObservableCollection that keeps its items ordered by a comparer. While a comparer is set,
 * every insertion goes to the position a binary search finds, whatever index was asked for. When
 * no comparer is given, the constructors use the default comparer for types implementing
 * IComparable or IComparable<T>, and otherwise MyComparer, which orders by ToString text. Resort
 * reorders existing items with Move calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace zalrator.AppLoader.ViewModels.ObjectModel
{
    public class SortedObservableCollection<T> : ObservableCollection<T>
    {
        private IComparer<T> _Comparer = default(IComparer<T>);
        public IComparer<T> Comparer
        {
            get { return _Comparer; }
            set
            {
                if (object.Equals(this.Comparer, value))
                    return;
                this._Comparer = value;
                this.OnPropertyChanged(new PropertyChangedEventArgs(nameof(Comparer)));
            }
        }
        private void InitCollection()
        {
            if (Comparer == null)
                if (typeof(IComparable<T>).IsAssignableFrom(typeof(T)) || typeof(IComparable).IsAssignableFrom(typeof(T)))
                {
                    Comparer = System.Collections.Generic.Comparer<T>.Default;
                }
            if (Comparer == null)
            {
                #region Comparer With Auto Convertion
                IComparer<T> myComparer = new MyComparer();
                #endregion
                Comparer = myComparer;
            }
        }

        #region Constructor

        public SortedObservableCollection() : base()
        {
            InitCollection();
        }
        public SortedObservableCollection(IComparer<T> comparer) : base()
        {
            Comparer = comparer;
            InitCollection();
        }
        public SortedObservableCollection(IEnumerable<T> collection, IComparer<T> comparer = null) : base(collection)
        {
            Comparer = comparer;
            InitCollection();
            // Comparer is still null while the base constructor adds these items, so they keep
            // their given order until this call.
            Resort();
        }
        #endregion

        #region OnInsertItem
        protected override void InsertItem(int index, T item)
        {
            int newIndex = index;
            if (Comparer != null)
                newIndex = IndexFor(this, item, Comparer);
            base.InsertItem(newIndex, item);
        }
        /// <summary>
        /// Lower-bound search that returns the first index whose item is not less than the new one,
        /// so an equal item goes before existing equals. Example: for [1,3,5] and item 3, mid 1
        /// compares equal so high becomes 0, mid 0 is less so low becomes 1, and 1 is returned. It
        /// assumes source is already sorted by comparer.
        /// </summary>
        internal static int IndexFor(IList<T> source, T item, IComparer<T> comparer)
        {
            int low = 0;
            int high = source.Count - 1;
            while (low <= high)
            {

                int mid = (low + high) / 2;
                if (comparer.Compare(source[mid], item) < 0)
                    low = mid + 1;
                else
                    high = mid - 1;
            }
            return low;
        }
        #endregion

        #region Resort
        public void Resort()
        {
            if (Comparer == null)
                return;
            var sortableList = this.OrderBy(x => x, Comparer).ToList();
            for (int i = 0; i < sortableList.Count; i++)
            {
                // IndexOf finds the item's current position, and Move shifts the items in between,
                // so positions before i stay settled.
                if (!object.Equals(this[i], sortableList[i]))
                    Move(this.IndexOf(sortableList[i]), i);
            }
        }
        #endregion

        internal class MyComparer : IComparer<T>
        {
            public int Compare(T x, T y)
            {
                // Nulls, and then objects whose ToString returns null, sort before everything
                // else.
                if (x is null)
                {
                    if (y is null)
                        return 0;
                    else
                        return -1;
                }
                if (y is null)
                    return 1;
                var xString = x.ToString();
                var yString = y.ToString();
                if (xString is null)
                {
                    if (yString is null)
                        return 0;
                    else
                        return -1;
                }
                if (yString is null)
                    return 1;
                // string.CompareTo compares using the current culture.
                return xString.CompareTo(yString);
            }
        }
    }
}
