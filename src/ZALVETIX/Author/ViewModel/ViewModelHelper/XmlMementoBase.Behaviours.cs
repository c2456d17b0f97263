namespace ZALVETIX.Author.ViewModel.ViewModelHelper
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using ZALRANEX.GUI.Utils;

	/// <summary>
	/// Attached properties that run a bound ICommand when a TextBox event fires. The factory wires
	/// the handler when the property is set.
	/// </summary>
	public static class TextBoxBehaviour
	{
		#region Dependency Properties and its CLR properties

		/// <summary>
		/// Using a DependencyProperty as the backing store for TextChangedCommand.
		/// This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty TextChangedCommand =
			EventBehaviourFactory.CreateCommandExecutionEventBehaviour(TextBox.TextChangedEvent, "TextChangedCommand", typeof(TextBoxBehaviour));

		/// <summary>
		/// This get/set pair is the pattern XAML needs to resolve the attached property named
		/// TextChangedCommand.
		/// </summary>
		public static void SetTextChangedCommand(DependencyObject o, ICommand value) { o.SetValue(TextChangedCommand, value); }
		public static ICommand GetTextChangedCommand(DependencyObject o)
		{
			// A value that is not an ICommand is returned as null.
			return o.GetValue(TextChangedCommand) as ICommand;
		}

		/// <summary>
		/// Using a DependencyProperty as the backing store for GotFocusCommand.
		/// This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty GotFocusCommand =
			EventBehaviourFactory.CreateCommandExecutionEventBehaviour(TextBox.GotFocusEvent, "GotFocusCommand", typeof(TextBoxBehaviour));

		/// <summary>
		/// Accessor pair for XAML, following the same pattern as TextChangedCommand.
		/// </summary>
		public static void SetGotFocusCommand(DependencyObject o, ICommand value) { o.SetValue(GotFocusCommand, value); }
		public static ICommand GetGotFocusCommand(DependencyObject o)
		{
			return o.GetValue(GotFocusCommand) as ICommand;
		}


		/// <summary>
		/// Using a DependencyProperty as the backing store for LostFocusCommand.
		/// This enables animation, styling, binding, etc...
		/// </summary>
		public static readonly DependencyProperty LostFocusCommand =
			EventBehaviourFactory.CreateCommandExecutionEventBehaviour(TextBox.LostFocusEvent, "LostFocusCommand", typeof(TextBoxBehaviour));

		/// <summary>
		/// Accessor pair for XAML. The factory runs the command when the TextBox loses focus.
		/// </summary>
		public static void SetLostFocusCommand(DependencyObject o, ICommand value) { o.SetValue(LostFocusCommand, value); }
		public static ICommand GetLostFocusCommand(DependencyObject o)
		{
			return o.GetValue(LostFocusCommand) as ICommand;
		}

		#endregion
	}
}
