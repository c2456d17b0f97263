using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Collections.ObjectModel;
using MVVm.Core;

namespace ZALVETIX.Author.Plugin
{
	public class DropdownTexts : ObservableDictionary<string, ObservableCollection<string>>, IDropdownTexts
	{
		public DropdownTexts()
		{
			// Registering with the mediator routes SetDropdownTextList messages to
			// SetDropdownText.
			Mediator.Instance.Register(this);
			this.PropertyChanged += (sender, e) =>
				{
					if (e.PropertyName.Equals("Dictionary"))
					{
						var a = e.ToString();
					}
				};
		}

		[MediatorMessageSink("ZALRANEX.SetDropdownTextList")]
		protected void SetDropdownText(object key_list)
		{
			lock (synclock)
			{
				// The lock covers queuing and the change itself, which runs later on this thread's
				// dispatcher.
				Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
					{
						lock (synclock)
						if (key_list is KeyValuePair<string, ObservableCollection<string>>)
						{
							var a = (KeyValuePair<string, ObservableCollection<string>>)key_list;
							// An existing list keeps its instance and is refilled, so bindings to
							// it see the new items.
							if (ContainsKey(a.Key))
							{
								this[a.Key].Clear();
								foreach (var s in a.Value)
									this[a.Key].Add(s);
								OnPropertyChanged("Dictionary");
							}
							else
							{
								this.Add(a.Key, new ObservableCollection<string>(a.Value));
								OnPropertyChanged("Dictionary");
							}
						}
					}));
			}
		}

		/// <param name="key">
		///  Key has to reflect the line position over the lines and therefore must be counted starting with 0 for the first line
		/// </param>
		public ObservableCollection<string> GetDropdownText(string key)
		{
			lock (synclock)
			{
				// Unknown keys get an empty list that later messages fill.
				if (!ContainsKey(key))
					Add(key, new ObservableCollection<string>());
				return this[key];
			}
		}

		/// <summary>
		/// Static, so all instances share one lock.
		/// </summary>
		private static object synclock = new object();
	}
}
