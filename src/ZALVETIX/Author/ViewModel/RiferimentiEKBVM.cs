/*
 * Dialog view model that shows the EKB references for one Id as a single text. A mediator message
 * supplies a collection of pairs keyed by id. The pair whose key equals Id provides the
 * references, and the view is told to refresh. Id must be set before the message arrives, because
 * the lookup reads it at that moment. Closing clears the Id and the references and sets
 * DialogResult to true.
 */
using MVVm.Core;
using MvvmDialogs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZALVETIX.Schema.EKB;
using System.Collections.ObjectModel;

namespace ZALVETIX.Author.ViewModel
{
    public class RiferimentiEKBVM : AuthorViewModel, IModalDialogViewModel, INotifyPropertyChanged
    {
        private bool? dialogResult;
        public bool? DialogResult
        {
            get { return dialogResult; }
            private set { dialogResult = value; OnPropertyChanged("DialogResult"); }
        }

        public string Id { get; set; }

        private ObservableCollection<string> riferimentiEKBCollection;

        public string RiferimentiEKB
        {
            // Joins the references with a newline: entries "a" and "b" give "a\nb".
            get { return string.Join("\n", riferimentiEKBCollection); }
        }

        [MediatorMessageSink("ZALVETIX.Author.ViewModel.SharedEkbsOis.RiferimentiEkbReceived")]
        private void UpdateRiferimentiEKB(Object data)
        {
            System.Console.WriteLine("UpdateRiferimentiEKB");
            // Payloads of any other type are ignored, and the current references are kept.
            if (data is ObservableCollection<KeyValuePair<string, ObservableCollection<string>>>)
            {
                var idRiferimentiEKB = (data as ObservableCollection<KeyValuePair<string, ObservableCollection<string>>>).FirstOrDefault(el => el.Key == Id);
                // FirstOrDefault on a struct returns the default pair, with a null key and a null
                // value, when no key matches. Comparing with default therefore detects a missing
                // Id, and an empty collection is shown instead.
                if (!idRiferimentiEKB.Equals(default(KeyValuePair<string, ObservableCollection<string>>)))
                {
                    riferimentiEKBCollection = idRiferimentiEKB.Value;
                }
                else
                {
                    riferimentiEKBCollection = new ObservableCollection<string>();
                }
                // Raised in both branches, so the bound text is rebuilt from whichever collection
                // is now current.
                OnPropertyChanged("RiferimentiEKB");
            }
        }

        private RelayCommand _close;

        public RelayCommand Close
        {
            get
            {
                if (_close == null)
                {
                    _close = new RelayCommand(param =>
                    {
                        _clearDataAndClose();
                    });
                }
                return _close;
            }
        }

        private void _clearDataAndClose()
        {
            // The Id is reset so the next message cannot be matched against the previous dialog's
            // id until a new one is set.
            this.Id = string.Empty;
            riferimentiEKBCollection = null;
            DialogResult = true;
        }
    }

}
