/*
 * Gives view models PropertyChanged and a DisplayName that raises it on every set, even when the
 * value does not change.
 */
using System;
using System.ComponentModel;

namespace MVVm.Core
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        private string _displayName;

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first so an unsubscribe after the null check cannot make the
            // call fail.
            var h = PropertyChanged;
            if (h != null)
                h(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
