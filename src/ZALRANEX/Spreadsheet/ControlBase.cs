using System.ComponentModel;
using System.Windows.Forms;
using MVVm.Core;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Plugin;

namespace ZALRANEX.Spreadsheet
{
    /// <summary>
    /// Base of the spreadsheet controls: change notices, busy state, the mediator (the control's
    /// [MediatorMessageSink] methods are registered when it is built) and the translation table T.
    /// </summary>
    public class ControlBase : UserControl, INotifyPropertyChanged
    {
        private static ITranslationItems _t;
        private bool _isBusy;

        public ControlBase()
        {
            Mediator.Register(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public Mediator Mediator
        {
            get { return Mediator.Instance; }
        }

        /// <summary>
        /// The container's translations when it has them (the Author), else the texts shipped with
        /// the program.
        /// </summary>
        public ITranslationItems T
        {
            get
            {
                if (_t == null)
                {
                    _t = EntryPoint.Instance.Container.TryGetInstance<ITranslationItems>();
                    if (_t == null)
                    {
                        var texts = new TranslationtemsText(null);
                        texts.Load(typeof(ControlBase).Assembly.GetManifestResourceStream("ZALRANEX.Spreadsheet.Resources.translations.loc"));
                        _t = texts;
                    }
                }
                return _t;
            }
        }

        /// <summary>
        /// True while a long job runs; the control shows the wait cursor meanwhile.
        /// </summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy != value)
                {
                    _isBusy = value;
                    UseWaitCursor = value;
                    OnPropertyChanged("IsBusy");
                }
            }
        }
    }
}
