/*
 * Thin wrappers over MessageBox.Show that turn the user's button choice into a bool, with true
 * only for OK or Yes. The Yes/No/Cancel variant is the exception and returns the raw
 * MessageBoxResult.
 */
using System.Windows;

namespace ZALRANEX.GUI.Utils
{
	public static class Messages
	{
		public static bool ZALRANEXMessageBoxOKCancel(string text, string title)
		{
			var result = false;
			var res = MessageBox.Show(text, title, MessageBoxButton.OKCancel);
			if (res == MessageBoxResult.OK)
			{
				result = true;
			}
			return result;
		}

		public static bool ZALRANEXMessageBoxYesNo(string text, string title)
		{
			var result = false;
			var res = MessageBox.Show(text, title, MessageBoxButton.YesNo);
			if (res == MessageBoxResult.Yes)
			{
				result = true;
			}
			return result;
		}

		public static MessageBoxResult ZALRANEXMessageBoxYesNoCancel(string text, string title)
		{
			return MessageBox.Show(text, title, MessageBoxButton.YesNoCancel);
		}

		/// <summary>
		/// Shows Yes, No and Cancel but reduces both No and Cancel to false; use
		/// ZALRANEXMessageBoxYesNoCancel when those two must be told apart.
		/// </summary>
		public static bool ZALRANEXMessageBox(string text, string title)
		{
			var result = false;
			var res = MessageBox.Show(text, title, MessageBoxButton.YesNoCancel);
			if (res == MessageBoxResult.Yes)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// These overloads supply a fixed title and, with no arguments, a fixed prompt.
		/// </summary>
		public static bool ZALRANEXMessageBox(string text)
		{
			return ZALRANEXMessageBox(text, "ZALRANEX Message");
		}

		public static bool ZALRANEXMessageBox()
		{
			return ZALRANEXMessageBox("Vuoi farlo davvero?", "ZALRANEX Message");
		}

	}
}
