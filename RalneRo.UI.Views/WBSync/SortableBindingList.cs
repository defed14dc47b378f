/*
 * Makes grid sorting of a bound list work. ApplySortCore sorts a copy of the items by the chosen
 * property, writes them back into the wrapped list in place and then raises a single Reset so
 * views redraw. The property and direction are kept, so ReapplySorting can repeat the last sort
 * after the items change and IsSortedCore can report it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace WBSync.UI
{
    /// <summary>
    /// A binding list that a DataGridView sorts by a column's property: values compare as
    /// IComparable (else as text), null values first.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private PropertyDescriptor _sortProperty;
        private ListSortDirection _sortDirection;

        /// <summary>
        /// The base class wraps the given list rather than copying it, so sorting reorders the
        /// caller's own list.
        /// </summary>
        public SortableBindingList(IList<T> list) : base(list)
        {
        }

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return _sortProperty != null; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _sortProperty; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _sortDirection; }
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            _sortProperty = prop;
            _sortDirection = direction;
            // Items is an IList without a Sort method, so a List copy is sorted instead. List.Sort
            // is not stable, so rows with equal keys may swap places.
            var sorted = new List<T>(Items);
            // The sign flips every comparison for descending order. For values 5 and 3, Compare
            // gives 1; descending makes it -1, so 5 comes first and null values move to the end.
            int sign = direction == ListSortDirection.Ascending ? 1 : -1;
            sorted.Sort((x, y) => sign * Compare(prop.GetValue(x), prop.GetValue(y)));
            // Writing through the inner Items list raises no per-item events, which is why one
            // Reset follows.
            for (int i = 0; i < sorted.Count; i++)
            {
                Items[i] = sorted[i];
            }
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // Only the remembered property is cleared; the items keep their sorted order, and
            // ReapplySorting then does nothing.
            _sortProperty = null;
        }

        /// <summary>
        /// Sorts again by the last sort, after the list was refilled.
        /// </summary>
        public void ReapplySorting()
        {
            if (_sortProperty != null)
            {
                ApplySortCore(_sortProperty, _sortDirection);
            }
        }

        private static int Compare(object x, object y)
        {
            if (x == null)
                return y == null ? 0 : -1;
            if (y == null)
                return 1;
            var comparable = x as IComparable;
            // y is passed to x's CompareTo as an object, so all values of a column are expected to
            // share one type. Other values fall back to comparing their ToString text under the
            // current culture.
            return comparable != null ? comparable.CompareTo(y) : string.Compare(x.ToString(), y.ToString());
        }
    }
}
