/*
 * View model that attaches one child node, found by its code, under each parent code listed in
 * BoundNodes and passes each updated parent to the hierarchy data model. The data model is fetched
 * from the container on every access, and the constructor subscribes to its
 * CreaElementoGerarchiaReceived event. The data model's reply becomes a true or false call on
 * ResultEKBGerarchiaAbbinamento, and a non-empty reply clears BoundNodes. The command is enabled
 * only while BoundNodes is non-empty, so callers fill BoundNodes first and pass the child code as
 * the command parameter.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;

namespace ZALVETIX.Author.ViewModel.Gerarchia
{
    public class CreaElementi : MVVm.Core.ViewModelBase
    {
        /// <summary>
        /// Must be assigned before the data model replies, since every reply path with a result
        /// invokes it directly.
        /// </summary>
        public System.Action<bool> ResultEKBGerarchiaAbbinamento;

        /// <summary>
        /// Resolved from the container on every read and not kept in a field, so each use gets
        /// whatever instance the container returns.
        /// </summary>
        private DataModel.Gerarchia _gerDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<DataModel.Gerarchia>();
            }
        } 
        /// <summary>
        /// Temporary parent used by BindNodes while it attaches the child, reset to null after each
        /// parent is sent.
        /// </summary>
        private ZALVETIX.Schema.Gerarchia.nodo _n;

        public ZALVETIX.Schema.Gerarchia.nodo Nodo
        {
            get { return _n; }
            set
            {
                _n = value;
                OnPropertyChanged("Nodo");
            }
        }
        /// <summary>
        /// Semicolon-separated parent codes; for example "A;B" makes BindNodes attach the child
        /// under A and then under B.
        /// </summary>
        private string _boundNodes;

        public string BoundNodes
        {
            get { return _boundNodes; }
            set
            {
                _boundNodes = value;
                OnPropertyChanged("BoundNodes");
            }
        }

        private MVVm.Core.RelayCommand _creaElementoGerarchiaCommand;

        public MVVm.Core.RelayCommand CreaElementoGerarchiaCommand
        {
            get
            {
                if (_creaElementoGerarchiaCommand == null)
                {
                    // The parameter is cast with as string, so a parameter that is not a string
                    // gives a null child code.
                    _creaElementoGerarchiaCommand = new MVVm.Core.RelayCommand(param => this.BindNodes(param as string), param => !string.IsNullOrEmpty(this.BoundNodes));
                }
                return _creaElementoGerarchiaCommand;
            }
        }

        public CreaElementi()
        {
            _boundNodes = "";
            _gerDM.CreaElementoGerarchiaReceived += _gerDM_CreaElementoGerarchiaReceived;
        }

        /// <summary>
        /// Gets the child node for childCodice or builds a new one, and makes sure its codici_ekb
        /// list contains childCodice. It then adds that same node object under each parent code in
        /// BoundNodes and hands each parent to CreateGerarchiaNode.
        /// </summary>
        private void BindNodes(string childCodice)
        {
            var n = _gerDM.GetGerarchiaNode(childCodice);

            if (n == null)
            {
                n = new ZALVETIX.Schema.Gerarchia.nodo();
                n.codice = childCodice;
                n.codici_ekb = new ObservableCollection<string>();
                n.codici_ekb.Add(childCodice);
            }
            else if (n.codici_ekb == null)
            {
                n.codici_ekb = new ObservableCollection<string>();
                n.codici_ekb.Add(childCodice);
            }
            else if (!n.codici_ekb.Contains(childCodice))
            {
                n.codici_ekb.Add(childCodice);
            }
            // With an empty BoundNodes the child is prepared but attached nowhere, and nothing is
            // sent.
            if (!string.IsNullOrEmpty(BoundNodes))
            {
                foreach (var item in BoundNodes.Split(';'))
                {
                    // An existing parent is reused with its current children; a missing one is
                    // created with only its code set.
                    this.Nodo = _gerDM.GetGerarchiaNode(item);
                    if (this.Nodo == null)
                    {
                        Nodo = new ZALVETIX.Schema.Gerarchia.nodo();
                        Nodo.codice = item;
                    }


                    if (this.Nodo.nodo1 == null)
                    {
                        this.Nodo.nodo1 = new ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>();
                    }

                    // No check for an existing entry is made here, so running the command twice
                    // with the same codes adds the child to the parent's list twice.
                    this.Nodo.nodo1.Add(n);
                    _gerDM.CreateGerarchiaNode(Nodo);
                    // Cleared so the property does not keep the last parent after the loop; each
                    // assignment also raises a Nodo change notification.
                    this.Nodo = null;

                }                
            }

        }
        
        /// <summary>
        /// Only the first reply string is read. Text containing ": 0" reports false; otherwise text
        /// containing ": 1" or "all done" in any letter case reports true. Any other text reports
        /// nothing but still clears BoundNodes. A null or empty reply reports false and keeps
        /// BoundNodes.
        /// </summary>
        private void _gerDM_CreaElementoGerarchiaReceived(ObservableCollection<string> obj)
        {
            if (obj != null && obj.Count > 0)
            {
                // This test runs before the success test, so a string that contains both ": 0" and
                // "all done" counts as a failure.
                if (obj[0].Contains(": 0"))
                {
                    ResultEKBGerarchiaAbbinamento(false);
                }
                else if (obj[0].Contains(": 1") || obj[0].ToLower().Contains("all done"))
                {
                    ResultEKBGerarchiaAbbinamento(true);
                }
                this.BoundNodes = "";
            }
            else
            {
                ResultEKBGerarchiaAbbinamento(false);
            }

         }
    }
}
