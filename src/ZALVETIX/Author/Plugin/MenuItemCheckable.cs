/*
 * Base for menu entries that always report themselves checkable and raise an IsChecked change
 * notice only when the value really changes.
 */
using System.ComponentModel;
using ZALRANEX.Plugin;

namespace ZALVETIX.Author.Plugin
{
	/// <summary>
	/// Description of MenuItemCheckable.
	/// </summary>
	public abstract class MenuItemCheckable : MenuItemBase
	{
		private bool _isChecked;
		public bool IsCheckable
		{
			get { return true; } 
		}
		public bool IsChecked
		{
			get
			{
				return _isChecked;
			}
			set
			{
				if (_isChecked != value)
				{
					_isChecked = value;
					OnPropertyChanged("IsChecked");
				}
			}
		}
	}
}
