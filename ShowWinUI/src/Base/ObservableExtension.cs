/*
 * Copies any sequence into a new ObservableCollection, adding items in enumeration order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ShowWinUI.Base
{
    public static class ObservableExtension
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            ObservableCollection<T> observable = new ObservableCollection<T>();
            // A null source makes this foreach throw; an empty one yields an empty collection.
            foreach (var item in source)
            {
                observable.Add(item);
            }
            return observable;
        }
    }
}
