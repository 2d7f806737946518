/*
 * Keeps a sorted, filtered live view of another ObservableCollection. The view subscribes to the
 * source's CollectionChanged and admits added items that pass the filter function for the current
 * FilterArgument. It drops removed items and re-runs the filter over the whole source whenever
 * FilterArgument changes. Every insertion goes through the InsertItem override, which places the
 * item by Comparer rather than at the requested index. Dispose must be called to unsubscribe from
 * the source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace zalrator.AppLoader.ViewModels.ObjectModel
{
    public class FilteredObservableCollection<T> : FilteredObservableCollection<T, string>
    {
        public FilteredObservableCollection(ObservableCollection<T> dataSource)
            : base(dataSource, FilterFunction, string.Empty)
        {
        }
        public FilteredObservableCollection(ObservableCollection<T> dataSource, Func<T, string, bool> filterFunction)
            : base(dataSource, filterFunction, string.Empty)
        {
        }

        /// <summary>
        /// A null or empty argument matches everything; otherwise an item matches when its ToString
        /// contains the argument in any case, so "wall" matches "Basic Wall".
        /// </summary>
        private static bool FilterFunction(T item, string filterArgument)
        {
            if (string.IsNullOrEmpty(filterArgument))
                return true;
            return item.ToString().IndexOf(filterArgument, StringComparison.InvariantCultureIgnoreCase) != -1;
        }
    }
    public class FilteredObservableCollection<T, TFilter> : ObservableCollection<T>, IDisposable
    {
        private readonly ObservableCollection<T> _dataSource;
        private readonly Func<T, TFilter, bool> _filterFunction;
        private TFilter _filterArgument;

        private IComparer<T> _comparer;

        public FilteredObservableCollection(ObservableCollection<T> source, Func<T, TFilter, bool> filterFunction, TFilter filterArgument)
        {
            _dataSource = source ?? throw new ArgumentNullException(nameof(source));
            _filterFunction = filterFunction ?? throw new ArgumentNullException(nameof(filterFunction));
            _filterArgument = filterArgument;
            _dataSource.CollectionChanged += DataSource_CollectionChanged;
            // The comparer is chosen before the initial fill, so items copied from the source are
            // already inserted in sorted order.
            CheckComparer();
            foreach (T item in source)
            {
                if (filterFunction(item, filterArgument))
                    Add(item);
            }
        }

        public IComparer<T> Comparer { get => _comparer;
            set
            {
                // An equal comparer is ignored, so PropertyChanged fires only on a real change;
                // assigning a new one does not re-sort existing items.
                if (Equals(Comparer, value))
                    return;
                _comparer = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Comparer)));
            }
        }

        /// <summary>
        /// Comparer order of choice: the sorted source's own comparer, then
        /// Comparer&lt;T&gt;.Default for comparable T, else MyComparer.
        /// </summary>
        private void CheckComparer()
        {
            if (_dataSource is SortedObservableCollection<T> sortedObservableCollection)
                Comparer = sortedObservableCollection.Comparer;
            if (Comparer is null)
            {
                if (typeof(IComparable<T>).IsAssignableFrom(typeof(T)) || typeof(IComparable).IsAssignableFrom(typeof(T)))
                {
                    Comparer = Comparer<T>.Default;
                }
            }
            if (Comparer is null)
            {
                Comparer = new SortedObservableCollection<T>.MyComparer();
            }
        }

        public TFilter FilterArgument
        {
            get { return _filterArgument; }
            set
            {
                // An equal value skips the full re-filter pass.
                if (Equals(_filterArgument, value))
                    return;
                _filterArgument = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(FilterArgument)));
                FilterCollection();
            }
        }

        protected override void InsertItem(int index, T item)
        {
            int targetIndex = index;
            // After construction Comparer is non-null unless it is later set to null, in which
            // case the caller's index is used; Add and Insert both arrive here, which keeps the
            // view ordered.
            if (!(Comparer is null))
            {
                targetIndex = SortedObservableCollection<T>.IndexFor(this, item, Comparer);
            }
            base.InsertItem(targetIndex, item);
        }

        public void Dispose()
        {
            // Without unsubscribing, the source keeps a reference to this view and keeps updating
            // it.
            _dataSource.CollectionChanged -= DataSource_CollectionChanged;
            Clear();
        }

        private void DataSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (T newItem in e.NewItems)
                        FilterItem(newItem);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (T oldItem in e.OldItems)
                        RemoveItem(oldItem);
                    break;
                // A replace is handled as a removal of the old items followed by a filtered add of
                // the new ones.
                case NotifyCollectionChangedAction.Replace:
                    foreach (T oldItem in e.OldItems)
                        RemoveItem(oldItem);
                    foreach (T newItem in e.NewItems)
                        FilterItem(newItem);
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // The view is emptied and not refilled; items come back through later adds or
                    // the next FilterArgument change.
                    Clear();
                    break;
                // Ignored because an item's position in this view comes from Comparer, not from
                // the source order.
                case NotifyCollectionChangedAction.Move:
                    break;
                default:
                    break;
            }
        }

        private void FilterItem(T item)
        {
            if (_filterFunction(item, _filterArgument))
            {
                // IndexOf returns -1 for a missing item, so ~index is 0, and InsertItem then moves
                // the item to its sorted place; an item already present is not added twice.
                var index = IndexOf(item);
                if (index < 0)
                {
                    Insert(~index, item);
                }
            }
        }

        private void RemoveItem(T item)
        {
            var index = IndexOf(item);
            if (index >= 0)
            {
                RemoveAt(index);
            }
        }

        private void FilterCollection()
        {
            // Walks a copy of the source: passing items are added if absent and failing ones
            // removed if present, so equal duplicates appear at most once.
            foreach (T item in _dataSource.ToList())
            {
                if (_filterFunction(item, _filterArgument))
                {
                    if (!Contains(item))
                    {
                        Add(item);
                    }
                }
                else
                {
                    if (Contains(item))
                    {
                        Remove(item);
                    }
                }
            }
        }
    }
}
