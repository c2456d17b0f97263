/*
 * Backs a dialog that asks for an EKB name for a new, save-as or duplicate operation, and for how
 * its OIs are to be duplicated or shared. Confirming first refuses to duplicate an EKB under its
 * own name, then queues an existence query on the EKB data model. The answer comes back through
 * the static EKBExistsReceived event, which the constructor subscribes to. A free name, or a taken
 * one the user agrees to overwrite, sets EKBNameIsValid, unsubscribes and broadcasts the
 * close-window message. Cancel unsubscribes and closes without setting EKBNameIsValid.
 */
namespace ZALVETIX.Author.ViewModel
{
    using ZALRANEX.Plugin.DI;
    using ZALVETIX.Author.DataModel;
    using ZALVETIX.Author.Plugin.ViewModel;
    using MVVm.Core;
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// Fornisce i servizi per la UI di creazione di new/dup/save/rename EKB.
    /// </summary>
    public class NewEKB : AuthorViewModelBase
    {
        #region DataModel

        /// <summary>
        /// Resolved from the DI container on every access rather than cached, so each use gets
        /// whatever instance the container returns at that moment.
        /// </summary>
        private DataModel.EKB _ekbDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<DataModel.EKB>();
            }
        }
        #endregion

#region Public Properties
        /// <summary>
        /// Flag di nome EKB valido: se true permette il salvataggio
        /// </summary>
        public bool EKBNameIsValid { get; private set; }

        private string _ekbName;
        /// <summary>
        /// Nome EKB
        /// </summary>
        public string EKBName
        {
            get { return _ekbName; }
            set
            {
                // A null current value is replaced unconditionally, even by null; otherwise Equals
                // decides, and an incoming null also counts as a change.
                if (_ekbName == null)
                {
                    _ekbName = value;
                    OnPropertyChanged("EKBName");
                }
                else if (!_ekbName.Equals(value))
                {
                    _ekbName = value;
                    OnPropertyChanged("EKBName");
                }
            }
        }
        /// <summary>
        /// Trimmed copy of the name passed to the constructor, taken before any suffix is added;
        /// DoOk compares against it to refuse duplicating an EKB under its own name.
        /// </summary>
        private string oldEKBName = "";

        /// <summary>
        /// Tipo di operazione salva con nome / salva con nome + nuovo / rinomina
        /// </summary>
        public EKBOperationType EKBOperation { get; private set; }
        #endregion

        #region Local Properties
        /// <summary>
        /// Three-state mirror of DuplicateOIOperation: true means DuplicateAll, false means
        /// ShareAll and null means KeepShared.
        /// </summary>
        private bool? _duplicateAll;
        /// <summary>
        /// La nuova EKB avrà tutti gli OI duplicati
        /// </summary>
        public bool? DuplicateAll
        {
            get { return _duplicateAll; }
            set
            {
                if (_duplicateAll != value)
                {
                    _duplicateAll = value;
                    OnPropertyChanged("DuplicateAll");
                    // Each branch pushes the matching operation; that setter then sets
                    // DuplicateAll back, but the value is already equal, so the equality guard
                    // stops the recursion.
                    if (DuplicateAll.HasValue)
                    {
                        if (DuplicateAll.Value.Equals(true))
                        {
                            DuplicateOIOperation = DuplicateOIOperationType.DuplicateAll;
                        }
                        if (DuplicateAll.Value.Equals(false))
                        {
                            DuplicateOIOperation = DuplicateOIOperationType.ShareAll;
                        }
                    }
                    else
                    {
                        DuplicateOIOperation = DuplicateOIOperationType.KeepShared;
                    }
                }
            }
        }

        private DuplicateOIOperationType _duplicateOIOperation;
        public DuplicateOIOperationType DuplicateOIOperation
        {
            get { return _duplicateOIOperation; }
            set
            {
                if (value != _duplicateOIOperation)
                {
                    // Nothing is never stored: assigning it leaves both the operation and
                    // DuplicateAll unchanged.
                    if (value != DuplicateOIOperationType.Nothing)
                    {
                        _duplicateOIOperation = value;
                        OnPropertyChanged("DuplicateAll");
                        switch (_duplicateOIOperation)
                        {
                            case DuplicateOIOperationType.DuplicateAll:
                                DuplicateAll = true;
                                break;
                            case DuplicateOIOperationType.ShareAll:
                                DuplicateAll = false;
                                break;
                            case DuplicateOIOperationType.KeepShared:
                                DuplicateAll = null;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
        #endregion
#region Commands
        private RelayCommand _okCommand;
        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    // Created lazily once; CanDoOk keeps OK disabled while the name is null, empty
                    // or whitespace.
                    _okCommand = new RelayCommand(param => DoOk(param), param => CanDoOk());
                }
                return _okCommand;
            }
        }

        private RelayCommand _cancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand(param => DoCancel(param), param => CanDoCancel());
                }
                return _cancelCommand;
            }
        }
        #endregion
#region Constructor
        public NewEKB(EKBOperationType operation = EKBOperationType.NewEKB, bool duplicateAll = true, string ekbName = "", bool appendCopySuffix = true)
        {
            // With the defaults, DuplicateAll starts true, so DuplicateOIOperation starts as
            // DuplicateAll.
            DuplicateAll = duplicateAll;
            EKBOperation = operation;

            oldEKBName = ekbName.Trim();
            EKBName = ekbName;
            // For example, ekbName "Base" gives oldEKBName "Base" and EKBName "Base_copy"; an
            // empty or whitespace name gets no suffix.
            if (!string.IsNullOrWhiteSpace(ekbName) & appendCopySuffix)
            {
                EKBName += "_copy";
            }


            EKBNameIsValid = false;
            // This is a static event, so the subscription outlives the dialog until DetachVM
            // removes it; every closing path in this class calls DetachVM.
            DataModel.EKB.EKBExistsReceived += new Action<bool?>(EKBExists_Received);

        }
#endregion
#region Public Methods
        /// <summary>
        /// Nothing is the default value of _duplicateOIOperation until DuplicateAll is first set,
        /// and the DuplicateOIOperation setter refuses to assign it.
        /// </summary>
        public enum EKBOperationType { NewEKB, SaveEKB, DuplicateEKB }
        public enum DuplicateOIOperationType { Nothing, DuplicateAll, ShareAll, KeepShared }
#endregion

#region Private Methods
        private void DoOk(object o)
        {
            if (string.IsNullOrWhiteSpace(EKBName))
            {
                return;
            }
            else if (EKBOperation == EKBOperationType.DuplicateEKB && EKBName.Trim() == oldEKBName)
            {
                // Duplicating to the same trimmed name only shows a warning; no query is made and
                // the window stays open.
                MessageBox.Show(T["NEWEKB_MSG_NODUPLICATE"].CurrentValue, T["NEWEKB_MSG_TITLE"].CurrentValue, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            else
            {
                // The existence check is queued at Background priority on the current thread's
                // dispatcher, so DoOk returns first; the answer arrives later in
                // EKBExists_Received.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                {
                    _ekbDM.GetEKBExists(this.EKBName.Trim());
                }), System.Windows.Threading.DispatcherPriority.Background);
            }
        }

        private bool CanDoOk()
        {
            return !string.IsNullOrWhiteSpace(EKBName);
        }

        private void DoCancel(object o)
        {
            // Detaching before the close message means an existence reply that arrives later no
            // longer reaches this instance.
            DetachVM();
            Mediator.NotifyColleagues<string>("ZALVETIX.Author.NewEKB.CloseWindow", "");
        }

        private bool CanDoCancel()
        {
            return true;
        }

        private void EKBExists_Received(bool? exists)
        {
            // false means the name is free and is accepted. true asks whether to overwrite: only
            // Yes accepts the name, while No or Cancel leave the dialog open and still subscribed,
            // so OK can be pressed again. null means the query failed and is shown as an error.
            if (exists.HasValue && exists == false)
            {
                EKBNameIsValid = true;
                DetachVM();
                Mediator.NotifyColleagues<string>("ZALVETIX.Author.NewEKB.CloseWindow", "");
            }
            else if (exists.HasValue && exists == true)
            {
                if (MessageBox.Show(T["NEWEKB_MSG_OVERWRITE"].CurrentValue, T["NEWEKB_MSG_TITLE"].CurrentValue, MessageBoxButton.YesNoCancel, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    EKBNameIsValid = true;
                    DetachVM();
                    Mediator.NotifyColleagues<string>("ZALVETIX.Author.NewEKB.CloseWindow", "");
                }
            }
            else
            {
                MessageBox.Show(T["NEWEKB_MSG_ERROR"].CurrentValue, T["NEWEKB_MSG_TITLE"].CurrentValue, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        public void DetachVM()
        {
            // A new delegate instance still removes the earlier one, because delegates compare
            // equal by their target and method.
            DataModel.EKB.EKBExistsReceived -= new Action<bool?>(EKBExists_Received);
        }
#endregion
    }
}
