/*
 * Extends BindingList so that bound grids can sort and search the configuration lists. Sorting
 * reorders the underlying List in place with a comparer that reads the chosen property by
 * reflection. It then records the sort state that BindingList asks for and raises a Reset so bound
 * controls redraw every row. Searching takes a ListFindInfo with a start index and a text, and
 * returns the first row at or after that index whose string property contains the text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace DVRConfig
{
    /// <summary>
    /// Search key for FindCore: the row to start from and the text to look for.
    /// </summary>
    internal class ListFindInfo
    {
        public int start;
        public string text;
    }

    [DefaultMember("Item")]
    internal class ConfigObjectList<T> : BindingList<T>
    {
        #region Sorting

        /// <summary>
        /// Orders items by one property, read either through a PropertyDescriptor or, with the name
        /// constructor, by reflection on T.
        /// </summary>
        public class ConfigObjectComparer : System.Collections.Generic.IComparer<T>
        {
	        private ListSortDirection _direction;
	        private PropertyDescriptor _prop;
            private string _name;

            public ConfigObjectComparer( PropertyDescriptor prop, ListSortDirection direction )
	        {
    		    _direction = direction;
	    	    _prop = prop;
	        }

            public ConfigObjectComparer( string name, ListSortDirection direction )
            {
		        _direction = direction;
    	        _prop = null;
                _name = name;
            }

            /// <summary>
            /// Values must implement IComparable, and null counts as less than any value; descending
            /// order compares y with x rather than negating the result.
            /// </summary>
            public virtual int Compare( T x, T y )
            {
                object xValue, yValue;
                if( _prop != null )
                {
                    xValue = _prop.GetValue( x );
                    yValue = _prop.GetValue( y );
                }
                else
                {
                    PropertyInfo pi;
                    // The property is looked up by name on each comparison, using the name that
                    // ApplySortCore passes.
                    pi = typeof(T).GetProperty( _name );
                    xValue = pi.GetValue( x, null );
                    yValue = pi.GetValue( y, null );
                 }

                IComparable xComparable;
                IComparable yComparable;
                
                xComparable = xValue as IComparable;
                yComparable = yValue as IComparable;

                if (_direction == ListSortDirection.Ascending)
                    return System.Collections.Comparer.Default.Compare(xComparable, yValue);
                else
                    return System.Collections.Comparer.Default.Compare(yComparable, xValue);
            }
        }

        /// <summary>
        /// Returning true makes BindingList route sort requests to ApplySortCore.
        /// </summary>
        protected override Boolean SupportsSortingCore
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Sort state reported to bound controls through the Core properties below.
        /// </summary>
        bool _isSorted;
        protected override Boolean IsSortedCore
        {
            get
            {
                return _isSorted;
            }
        }

        ListSortDirection _direction;
        protected override ListSortDirection SortDirectionCore
        {
            get
            {
                return _direction;
            }
        }

        PropertyDescriptor _property;
        protected override PropertyDescriptor SortPropertyCore
        {
            get
            {
                return _property;
            }
        }

        public ConfigObjectList()
        {
            _isSorted = false;
            _direction = ListSortDirection.Ascending;
            _property = null;
        }   // ConfigObjectList<T>
        
        /// <summary>
        /// Sorts with the name-based comparer built from prop.Name, then stores the direction and
        /// property for SortDirectionCore and SortPropertyCore. The Reset event is raised even when
        /// nothing was sorted.
        /// </summary>
        protected override void ApplySortCore( PropertyDescriptor prop, ListSortDirection direction )
        {
            if( Items != null )
            {
                (Items as List<T>).Sort( new ConfigObjectComparer( prop.Name, direction ) );
                _isSorted = true;
                _direction = direction;
                _property = prop;
            }
            else
                _isSorted = false;

            OnListChanged( new ListChangedEventArgs( ListChangedType.Reset, -1 ) );
        }   // ApplySortCore

        /// <summary>
        /// Only clears the flag; the items stay in their sorted order.
        /// </summary>
        protected override void RemoveSortCore()
        {
            _isSorted = false;
        }   //RemoveSortCore

        #endregion

        #region Searching
        /// <summary>
        /// Returning true lets BindingList.Find reach FindCore.
        /// </summary>
        protected override Boolean SupportsSearchingCore
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Handles only a ListFindInfo key on a string property; anything else gives -1. Rows whose
        /// value is null are passed over.
        /// </summary>
        protected override int FindCore( PropertyDescriptor prop, object key )
        {
            if( key.GetType() == typeof(ListFindInfo) &&
                prop.PropertyType == typeof(String) )
                {
                    int count = Items.Count;
                    ListFindInfo info = (ListFindInfo)key;
                    int start = info.start;
                    // An out-of-range start is written back to the caller's ListFindInfo as 0, so
                    // the search wraps to the top: with 5 rows, a start of 5 becomes 0.
                    if( start < 0 || start >= count )
                        info.start = 0;

                    for(int index = info.start; index < count; ++index )
                    {
                        String value = prop.GetValue(Items[index]) as String;
                        // String.IndexOf(string) matches case-sensitively using the current
                        // culture.
                        if( value != null && value.IndexOf(info.text) > -1 )
                            return index;
                    }

                    return -1;
                }

            return -1;
        }
        #endregion Searching

    }   // ConfigObjectList
}
