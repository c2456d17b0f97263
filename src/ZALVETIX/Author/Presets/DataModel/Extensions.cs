/*
 * Returns a new ObservableCollectionWithCurrent that holds the source's strings in enumeration
 * order; later Adds or Removes on either collection don't reach the other.
 */
using MVVm.Core;
using System;

namespace ZALVETIX.Author.Presets.DataModel
{
    public static class Extensions
    {
        [Obsolete]
        public static ObservableCollectionWithCurrent<string> CreateObservable(this ObservableCollectionWithCurrent<string> enumerable)
        {
            var result = new ObservableCollectionWithCurrent<string>();
            foreach (var item in enumerable)
            {
                result.Add(item);
            }
            return result;
        }
    }
}
