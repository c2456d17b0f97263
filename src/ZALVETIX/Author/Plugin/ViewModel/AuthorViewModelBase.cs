using MVVm.Core;
using ZALRANEX.Logger;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;

namespace ZALVETIX.Author.Plugin.ViewModel
{
    /// <summary>
    /// Base of the Author's view models: the shared settings, translations, logger and drop-down
    /// lists from the container, and a busy flag for the views. Mediator sinks are registered when
    /// the view model is built.
    /// </summary>
    public abstract class AuthorViewModelBase : MediatorEnabledViewModel<object>
    {
        private bool _isBusy;
        private string _busyMessage;

        public IZalvetixSettings Settings { get { return EntryPoint.Instance.Container.GetInstance<IZalvetixSettings>(); } }

        public ITranslationItems T { get { return EntryPoint.Instance.Container.GetInstance<ITranslationItems>(); } }

        public ILogWrapper l { get { return EntryPoint.Instance.Container.GetInstance<ILogWrapper>(); } }

        /// <summary>
        /// The shared lists; they raise PropertyChanged "Dictionary" when a list is added or refilled.
        /// </summary>
        public DropdownTexts DropdownTexts { get { return EntryPoint.Instance.Container.TryGetInstance<IDropdownTexts>() as DropdownTexts; } }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }

        /// <summary>
        /// What the view shows while IsBusy.
        /// </summary>
        public string BusyMessage
        {
            get { return _busyMessage; }
            set
            {
                _busyMessage = value;
                OnPropertyChanged("BusyMessage");
            }
        }
    }
}
