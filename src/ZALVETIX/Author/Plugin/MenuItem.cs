/*
 * Provides a menu entry whose key, group and command are fixed by the constructor and only read
 * afterwards through the overridden MenuItemBase properties.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MVVm.Core;
using ZALRANEX.Plugin;

namespace ZALVETIX.Author.Plugin
{
	/// <summary>
	/// Description of MenuItem.
	/// </summary>
	public class MenuItem : MenuItemBase
	{
		string key;
		string group;
		ICommand command;
		
		/// <summary>
		/// Without arguments the key is an underscore; both shorter constructors leave the group
		/// empty and the command null.
		/// </summary>
		public MenuItem() : this("_", "", null)
		{
		}
		
		public MenuItem(string key) : this(key, "", null)
		{
		}
		
		public MenuItem(string menu_key, string menu_group, ICommand command)
		{
			this.key = menu_key;
			this.group = menu_group;
			this.command = command;
		}
		
		public override string MenuKey
		{
			get
			{
				return key;
			}
		}

		public override string MenuGroup
		{
			get
			{
				return group;
			}
		}

		public override ICommand Command
		{
			get
			{
				return command;
			}
		}
	}
}
