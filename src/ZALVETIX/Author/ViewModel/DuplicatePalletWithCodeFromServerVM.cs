/*
 * Modal dialog view model that lets the user pick one pallet code root from a list and confirm.
 * The host fills PalletCodeRootList, which preselects its first entry, and the user may change
 * SelectedPalletCodeRoot. OkCommand then sets DialogResult to true and announces it through a
 * property change. Within this class DialogResult is only ever set to true.
 */
using System.Collections.ObjectModel;
using System.Linq;

using ZALVETIX.Schema.EKB;

using MVVm.Core;

using MvvmDialogs;

namespace ZALVETIX.Author.ViewModel
{
    public class DuplicatePalletWithCodeFromServerVM : AuthorViewModel, IModalDialogViewModel
    {
        #region IModalDialogViewModel Implementation


        private bool? dialogResult;
        public bool? DialogResult
        {
            get
            {
                return dialogResult;
            }
            private set
            {
                dialogResult = value;
                OnPropertyChanged("DialogResult");
            }
        }
        #endregion


        public ObservableCollection<string> PalletCodeRootList
        {
            get
            {
                // Created on first read without a change notification, so the getter never returns
                // null, even after null was assigned.
                if (_palletCodeRootList == null)
                {
                    _palletCodeRootList = new ObservableCollection<string>();
                }
                return _palletCodeRootList;
            }
            set
            {
                // Assigning the same instance again does nothing, not even a reselection.
                if (value != _palletCodeRootList)
                {
                    _palletCodeRootList = value;
                    OnPropertyChanged("PalletCodeRootList");
                    // A null list keeps the previous selection; a non-empty one selects its first
                    // entry and an empty one clears the selection, e.g. assigning {"A", "B"}
                    // selects "A".
                    if (_palletCodeRootList != null)
                    {
                        SelectedPalletCodeRoot = _palletCodeRootList.Count > 0 ? _palletCodeRootList.First() : null;
                    }
                }
            }
        }
        ObservableCollection<string> _palletCodeRootList;

        public string SelectedPalletCodeRoot
        {
            get
            {
                return _selectedPalletCodeRoot;
            }
            set
            {
                // Strings compare by value, so setting the same code again raises no notification.
                if (value != _selectedPalletCodeRoot)
                {
                    _selectedPalletCodeRoot = value;
                    OnPropertyChanged("SelectedPalletCodeRoot");
                }
            }
        }
        string _selectedPalletCodeRoot;


        public RelayCommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    // Built once and reused; the command parameter is ignored and no can-execute
                    // delegate is passed.
                    _okCommand = new RelayCommand(param => { this.Ok(); });
                }
                return _okCommand;
            }
        }
        RelayCommand _okCommand;

        void Ok()
        {
            DialogResult = true;
        }
    }


}
