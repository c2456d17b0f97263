/*
 * Copies a string collection item by item into a new, separate ObservableCollection, keeping order
 * and leaving the source unchanged.
 */
using System;
using System.Collections.ObjectModel;

namespace ZALVETIX.WS.Utils.Presets
{
	public static class Extensions
	{
		[Obsolete]
		public static ObservableCollection<string> CreateObservable(this ObservableCollection<string> enumerable)
		{
			var oc = new ObservableCollection<string>();
			foreach (var s in enumerable)
			{
				oc.Add(s);
			}
			return oc;
		}
	}
}
