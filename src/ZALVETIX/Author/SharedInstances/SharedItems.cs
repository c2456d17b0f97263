/*
 * Holds the drop-down lists, map data and server settings that the authoring UI shares, and keeps
 * them in step with data that arrives as mediator messages or data-model events. StartMainWorker
 * starts the loads: a parameter-name refresh, map keys and map items, the parameter-list catalogue
 * and server info. When parameters arrive, the full name/value list is merged, and each typed list
 * is rebuilt by filtering that list on one parameter name. Every rebuilt list is then published on
 * ZALRANEX.SetDropdownTextList, followed by ParamsListsReady. Map keys are merged into the same
 * name/value list under the name MAP_KEYS. Server info fills ServerConfig with defaults that the
 * reply then overwrites, and Excel packages are relayed between mediator channels according to
 * their destination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVETIX.Author.Plugin.Artifacts;
using ZALVETIX.WS.Utils;
using MVVm.Core;
using ZALRANEX;
using ZALRANEX.Plugin.DI;
using System.Windows;
using ZALVETIX.WS.Utils.ElencoParametri;
using System.Collections.ObjectModel;
using System.Xml;
using System.Collections;
using Microsoft.Collections.Extensions;

namespace ZALVETIX.Author.SharedInstances
{
    /// <summary>
    /// The Mediator used by every notify call below comes from the MediatorEnabledViewModel base.
    /// The methods marked with MediatorMessageSink are the entry points for incoming messages.
    /// </summary>
    public class SharedItems : MediatorEnabledViewModel<object>
    {
        /// <summary>
        /// Stays null until NSMAN is first read, and is created only once after that.
        /// </summary>
        private XmlNamespaceManager nsman = null;
        /// <summary>
        /// Filled only by the parameter merge, from values whose name is SUPERTEMPLATE.
        /// </summary>
        private ObservableCollection<string> _supertemplatesDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _parametriNamesDropDownItems = new ObservableCollection<string>();
        /// <summary>
        /// The merged list of name/value pairs. It holds one entry per distinct name/value pair,
        /// and MAP_KEYS entries sit beside ordinary parameters. The parameter merge removes pairs
        /// that the server no longer returns, and that includes MAP_KEYS pairs missing from a
        /// parameter reply.
        /// </summary>
        private ObservableCollection<ZALVETIX.WS.Utils.Parametri.parametro> _parametriDropDownItems = new ObservableCollection<ZALVETIX.WS.Utils.Parametri.parametro>();
        private ObservableCollection<ZALVETIX.WS.Utils.ElencoParametri.elencoBase> _elencoParametriDropDownItems = new ObservableCollection<ZALVETIX.WS.Utils.ElencoParametri.elencoBase>();
        /// <summary>
        /// Maps each map key to several values. It is cleared and refilled only when a map with at
        /// least one item arrives.
        /// </summary>
        private MultiValueDictionary<string, string> _mapItemsDropDownItems = new MultiValueDictionary<string, string>();
        private ObservableCollection<string> _mapKeysDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _tipiPalletDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _tipiOIDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _tipiTabDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _tipiGLDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _tipiParDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _tipiImmagineDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _statiVitaDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _statiLavorazioneDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _spaziatoriDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _tipiBoxAncoratoDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _tipiBloccoTestoDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _tipiParagrafoDropDownItems = new ObservableCollection<string>();
        private ObservableCollection<string> _tipiElementoDropDownItems = new ObservableCollection<string>();
        /// <summary>
        /// Starts empty. GetServerInfo resets it to five default keys, and the info reply
        /// overwrites those keys or adds to them.
        /// </summary>
        private ObservableDictionary<string, string> _serverConfig = new ObservableDictionary<string, string>();
        /// <summary>
        /// Starts with a single blank entry followed by the language codes from resources. The LANG
        /// merge later prunes it.
        /// </summary>
        private ObservableCollection<string> _lingueDropDownItems = new ObservableCollection<string>();

        /// <summary>
        /// The constructor is private, so instances can only be created from inside this class.
        /// </summary>
        private SharedItems()
        {
            // This blank entry goes in first so that it sits at index 0, ahead of the codes.
            _lingueDropDownItems.Add(" ");
            // The codes are split on commas with no trimming, so a space after a comma stays part
            // of the code, and ",," produces an empty entry.
            foreach (string l in ZALVETIX.Author.Plugin.Artifacts.XML.Resources.LangCodes.Split(','))
            {
                _lingueDropDownItems.Add(l);
            }

        }

        /// <summary>
        /// Each read asks the container again and caches no reference here. Whether two reads give
        /// the same object depends on how the container registered the type. The other data-model
        /// properties below work the same way.
        /// </summary>
        public ZALVETIX.Author.DataModel.Parametri ParametriDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.DataModel.Parametri>();
            }
        }

        public ZALVETIX.Author.DataModel.ElencoParametri ElencoParametriDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.DataModel.ElencoParametri>();
            }
        }

        public ZALVETIX.Author.DataModel.Ricerca RicercaDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.DataModel.Ricerca>();
            }
        }

        public ZALVETIX.Author.DataModel.OI OIDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.DataModel.OI>();
            }
        }

        public ZALVETIX.Author.DataModel.ZalvetixInfo ZalvetixInfoDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.DataModel.ZalvetixInfo>();
            }
        }

        public ZALVETIX.Author.DataModel.Translator TranslatorDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.DataModel.Translator>();
            }
        }

        public ZALVETIX.Author.DataModel.Map MapDM
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<ZALVETIX.Author.DataModel.Map>();
            }
        }

        /// <summary>
        /// The setter swaps the whole collection. Later refreshes update the new collection, and a
        /// collection handed out earlier no longer changes. The other settable list properties
        /// behave the same way.
        /// </summary>
        public ObservableCollection<string> SupertemplatesDropDownItems
        {
            get
            {
                return _supertemplatesDropDownItems;
            }
            set
            {
                _supertemplatesDropDownItems = value;
            }
        }

        public ObservableCollection<string> ParametriNamesDropDownItems
        {
            get { return _parametriNamesDropDownItems; }
            set { _parametriNamesDropDownItems = value; }
        }

        public ObservableCollection<ZALVETIX.WS.Utils.Parametri.parametro> ParametriDropDownItems
        {
            get { return _parametriDropDownItems; }
            set { _parametriDropDownItems = value; }
        }

        public ObservableCollection<ZALVETIX.WS.Utils.ElencoParametri.elencoBase> ElencoParametriDropDownItems
        {
            get { return _elencoParametriDropDownItems; }
            set { _elencoParametriDropDownItems = value; }
        }

        public MultiValueDictionary<string, string> MapItemsDropDownItems
        {
            get { return _mapItemsDropDownItems; }
            set { _mapItemsDropDownItems = value; }
        }

        public ObservableCollection<string> MapKeysDropDownItems
        {
            get { return _mapKeysDropDownItems; }
            set { _mapKeysDropDownItems = value; }
        }

        public ObservableCollection<string> TipiPalletDropDownItems
        {
            get { return _tipiPalletDropDownItems; }
            set { _tipiPalletDropDownItems = value; }
        }

        public ObservableCollection<string> TipiOIDropDownItems
        {
            get { return _tipiOIDropDownItems; }
            set { _tipiOIDropDownItems = value; }
        }

        public ObservableCollection<string> TipiTabDropDownItems
        {
            get { return _tipiTabDropDownItems; }
            set { _tipiTabDropDownItems = value; }
        }

        /// <summary>
        /// There is no setter, so callers can change this list only in place. The refresh logic
        /// relies on that and never replaces the list.
        /// </summary>
        public ObservableCollection<string> TipiGLDropDownItems
        {
            get { return _tipiGLDropDownItems; }
        }

        public ObservableCollection<string> TipiParDropDownItems
        {
            get { return _tipiParDropDownItems; }
        }

        public ObservableCollection<string> TipiImmagineDropDownItems
        {
            get { return _tipiImmagineDropDownItems; }
        }

        public ObservableCollection<string> StatiVitaDropDownItems
        {
            get { return _statiVitaDropDownItems; }
        }

        public ObservableCollection<string> StatiLavorazioneDropDownItems
        {
            get { return _statiLavorazioneDropDownItems; }
        }

        public ObservableCollection<string> SpaziatoriDropDownItems
        {
            get { return _spaziatoriDropDownItems; }
            set { _spaziatoriDropDownItems = value; }
        }

        public ObservableCollection<string> TipiBoxAncoratoDropDownItems
        {
            get { return _tipiBoxAncoratoDropDownItems; }
            set { _tipiBoxAncoratoDropDownItems = value; }
        }

        public ObservableCollection<string> TipiBloccoTestoDropDownItems
        {
            get { return _tipiBloccoTestoDropDownItems; }
            set { _tipiBloccoTestoDropDownItems = value; }
        }

        public ObservableCollection<string> TipiParagrafoDropDownItems
        {
            get { return _tipiParagrafoDropDownItems; }
            set { _tipiParagrafoDropDownItems = value; }
        }

        public ObservableCollection<string> TipiElementoDropDownItems
        {
            get { return _tipiElementoDropDownItems; }
            set { _tipiElementoDropDownItems = value; }
        }

        public ObservableDictionary<string, string> ServerConfig
        {
            get { return _serverConfig; }
            set { _serverConfig = value; }
        }

        public ObservableCollection<string> LingueDropDownItems
        {
            get
            {
                return _lingueDropDownItems;
            }
        }

        /// <summary>
        /// Created lazily on first access. It maps the "ns" prefix, so XPath queries written as
        /// ns:element resolve against the web service namespace.
        /// </summary>
        public XmlNamespaceManager NSMAN
        {
            get
            {
                if (nsman == null)
                {
                    nsman = new XmlNamespaceManager(new NameTable());
                    nsman.AddNamespace("ns", "http://new.webservice.namespace");
                }
                return nsman;
            }
        }

        /// <summary>
        /// Only read and written through IsOI. Nothing in this class branches on it.
        /// </summary>
        private bool isOI = false;

        public bool IsOI
        {
            get { return isOI; }
            set { isOI = value; }
        }

        /// <summary>
        /// This order starts the loads. The replies come back later as events or mediator messages,
        /// which fill the lists.
        /// </summary>
        public void StartMainWorker()
        {
            ParametriDM.RefreshParametriNames(true);
            MapDM.RestGetMapKeys();
            MapDM.RestGetMapItems();
            // The handler is attached before GetElencoParametri is called, so it is already in
            // place when the reply arrives. Each call attaches one more handler.
            ElencoParametriDM.ElencoParametriReceived += new Action<elencoBase[]>(_elencoParametriDM_ElencoParametriReceived);
            ElencoParametriDM.GetElencoParametri();
            // GetServerInfo ignores its argument, so the empty string only satisfies the sink
            // signature.
            GetServerInfo("");
        }

        /// <summary>
        /// Also runs when the ZALRANEX.GetServerInfo message is sent. It republishes defaults until
        /// the reply lands, and the reply handler then fills in the real values.
        /// </summary>
        [MediatorMessageSink("ZALRANEX.GetServerInfo")]
        private void GetServerInfo(object o)
        {
            // Clearing first means the Add calls below never meet keys left over from an earlier
            // run.
            if (_serverConfig.Count > 0)
            {
                _serverConfig.Clear();
            }
            _serverConfig.Add("mandante", "");
            _serverConfig.Add("language", "");
            _serverConfig.Add("useauthentication", "false");
            _serverConfig.Add("usetranslatormulticontext", "false");
            _serverConfig.Add("sections", "");

            // The handler detaches itself when it runs, so each subscription made here serves one
            // reply.
            ZalvetixInfoDM.ZalvetixInfoReceived += new Action<ZALVETIX.WS.ZalvetixInfo.zalvetixInfoOUTInfo>(_zalvetixInfoDM_ZalvetixInfoReceived);
            ZalvetixInfoDM.GetInfoAsync();
        }

        /// <summary>
        /// Forwards only ExcelPackage payloads from SendExcelPackage to RecieveExcelPackage. Any
        /// other payload is dropped silently.
        /// </summary>
        [MediatorMessageSink("ZALRANEX.SendExcelPackage")]
        protected void SendExcelPackageTo(object package)
        {
            if (package is OfficeOpenXml.ExcelPackage)
            {
                Mediator.NotifyColleagues<object>("ZALRANEX.RecieveExcelPackage", package);
            }
        }

        /// <summary>
        /// Passes an ExcelPackage back on the EKB channel with an empty code. Other payloads are
        /// ignored.
        /// </summary>
        [MediatorMessageSink("ZALRANEX.SendExcelPackage.EKB")]
        protected void SendExcelPackageBackEKB(object package)
        {
            OfficeOpenXml.ExcelPackage xl = null;
            if (package is OfficeOpenXml.ExcelPackage)
            {
                xl = package as OfficeOpenXml.ExcelPackage;
                SendExcelPackageBack(xl, "ekb", "");
            }
        }

        /// <summary>
        /// The payload is an object array with the package at index 0 and a code at index 1.
        /// </summary>
        [MediatorMessageSink("ZALRANEX.SendExcelPackage.OI")]
        protected void SendExcelPackageBackOI(object o)
        {

            // Anything that is not an object array ends the call here without a reply.
            object[] arr = o as object[];
            if (arr == null) return;
            object package = arr[0];
            // The "as" cast makes the code null when the second element is not a string. The null
            // is still passed along.
            string code = arr[1] as string;
            OfficeOpenXml.ExcelPackage xl = null;
            if (package is OfficeOpenXml.ExcelPackage)
            {
                xl = package as OfficeOpenXml.ExcelPackage;
                SendExcelPackageBack(xl, "oi", code);
            }
        }

        /// <summary>
        /// Routes on the destination name without regard to case: "EKB" and "ekb" both reach the
        /// EKB channel. Any other destination sends nothing. The OI reply bundles the package with
        /// its code, in that order.
        /// </summary>
        private void SendExcelPackageBack(OfficeOpenXml.ExcelPackage xl, string whereTo, string code)
        {
            if (whereTo.ToLower().Equals("ekb"))
            {
                Mediator.NotifyColleagues<OfficeOpenXml.ExcelPackage>("ZALRANEX.GetExcelPackage.EKB", xl);
            }
            else if (whereTo.ToLower().Equals("oi"))
            {
                Mediator.NotifyColleagues<object[]>("ZALRANEX.GetExcelPackage.OI", new object[] { xl, code });
            }
        }

        /// <summary>
        /// Requests the same refresh as StartMainWorker, but only for parameters. Map and server
        /// data are left alone.
        /// </summary>
        public void RefreshParametriDropDownItems()
        {
            ParametriDM.RefreshParametriNames(true);
        }

        private void _parametriDM_ParametriNamesReceived(ZALVETIX.WS.Utils.Parametri.parametro[] ob)
        {

        }

        /// <summary>
        /// Only a non-empty string array is forwarded. A null, a wrong type or an empty array
        /// leaves the map keys as they were.
        /// </summary>
        [MediatorMessageSink("MapKeysReceived")]
        protected void MapKeysReceivedMessageSink(object dummy)
        {
            // A null, a wrong type or an empty array stops here.
            if (dummy != null && dummy is string[] && (dummy as string[]).Length > 0)
            {
                _mapDM_MapKeysReceived(dummy as string[]);
            }
        }

        /// <summary>
        /// A map with no items leaves the previous items in place. The ready message is
        /// still sent for any map object.
        /// </summary>
        [MediatorMessageSink("MapItemsReceived")]
        private void _mapDM_MapItemsReceived(object dummy)
        {

            if (dummy != null && dummy is ZALVETIX.Schema.OI.map)
            {
                ZALVETIX.Schema.OI.map map = dummy as ZALVETIX.Schema.OI.map;
                if (map.item.Count > 0)
                {
                    if (_mapItemsDropDownItems.Count > 0)
                    {
                        _mapItemsDropDownItems.Clear();
                    }
                    // MultiValueDictionary.AddRange appends the values under their key. A key that
                    // appears in two items therefore collects the values of both.
                    foreach (ZALVETIX.Schema.OI.mapItem i in map.item)
                    {
                        _mapItemsDropDownItems.AddRange(i.key, i.value);

                    }
                }
                Mediator.NotifyColleaguesAsync<string>("ZALVETIX.Author.MapItemsListsReady", "");
            }
        }

        /// <summary>
        /// Merges the received keys into the name/value list as MAP_KEYS pairs, then rebuilds the
        /// sorted, distinct key drop-down from that list and publishes it.
        /// </summary>
        private void _mapDM_MapKeysReceived(string[] obj)
        {
            // The check keeps MAP_KEYS to a single entry in the names list even after repeated
            // replies. The names list is republished whether or not it changed.
            if (!_parametriNamesDropDownItems.Contains("MAP_KEYS"))
            {
                _parametriNamesDropDownItems.Add("MAP_KEYS");
            }
            Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("PARAM_NAMES", _parametriNamesDropDownItems));

            // This query is lazy, so it is re-evaluated against the current list each time it is
            // enumerated.
            IEnumerable<ZALVETIX.WS.Utils.Parametri.parametro> _pmsList = _parametriDropDownItems.Where<ZALVETIX.WS.Utils.Parametri.parametro>(p => p.nome.Equals("MAP_KEYS"));
            List<object> _toRemove = new List<object>();
            foreach (ZALVETIX.WS.Utils.Parametri.parametro param in _pmsList)
            {
                // Stale pairs are first gathered in a separate list. Removing them inside this
                // foreach would change the collection being enumerated and throw.
                if (obj.Where<string>(p => p.Equals(param.valore)).Count() <= 0)
                {
                    _toRemove.Add(param);
                }
            }
            // controllo se ci sono nuove chiavi map e le aggiungo a _parametriDropDownItems
            foreach (string s in obj)
            {
                // Because _pmsList is re-read here, a key sent twice is added only once. The
                // second time, the query already sees the pair added for the first.
                if (_pmsList.Where<ZALVETIX.WS.Utils.Parametri.parametro>(pm => pm.valore.Equals(s)).Count() < 1)
                {
                    ZALVETIX.WS.Utils.Parametri.parametro p = new ZALVETIX.WS.Utils.Parametri.parametro();
                    p.nome = "MAP_KEYS";
                    p.valore = s;
                    _parametriDropDownItems.Add(p);
                }
            }

            // cancello le chiavi map che non esistono più da _parametriDropDownItems
            if (_toRemove.Count > 0)
            {
                // The list is already materialized, so the reverse order only walks it. Every
                // stale pair is removed once.
                for (int i = _toRemove.Count(); i > 0; i--)
                {
                    _parametriDropDownItems.Remove(_toRemove.ElementAt(i - 1) as ZALVETIX.WS.Utils.Parametri.parametro);
                }                
            }

            // Reads the MAP_KEYS values from Globals.Item's list, not from this instance's field
            // directly. The values are sorted and duplicates removed.
            IEnumerable<string> valoriMapKeys = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "MAP_KEYS").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            IEnumerable<string> _toRemoveEnu;
            // cancello i valori dal dropDown per lo stesso motivo di sopra
            _toRemoveEnu = _mapKeysDropDownItems.Where(tipo => !valoriMapKeys.Contains(tipo));
            // _toRemoveEnu is a lazy Where over the same collection, so it is re-evaluated after
            // each removal. Counting down and taking the last match each time keeps the index in
            // range. With two stale entries, i=2 removes the second one, the query then yields one
            // entry, and i=1 removes it.
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _mapKeysDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }

            // aggiungo le nuove chiavi mancanti
            foreach (string valore in valoriMapKeys)
            {
                // Missing keys are appended to the end, so entries already present keep their
                // place. Only the new ones arrive in sorted order.
                if (_mapKeysDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _mapKeysDropDownItems.Add(valore); }
            }

            // A NullReferenceException from publishing is written to the console and swallowed.
            // When that happens, ParamsListsReady may not be sent.
            try
            {
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("MAP_KEYS", _mapKeysDropDownItems));
                Mediator.NotifyColleaguesAsync<string>("ZALVETIX.Author.ParamsListsReady", "");
            }
            catch (NullReferenceException er)
            {
                Console.Write(er.Message);
            }
        }

        /// <summary>
        /// Only a non-empty array of parametro reaches the merge. An empty reply never clears the
        /// lists.
        /// </summary>
        [MediatorMessageSink("ParametriReceived")]
        protected void ParametriReceivedMessageSink(object dummy)
        {
            if (dummy != null && dummy is ZALVETIX.WS.Utils.Parametri.parametro[] && (dummy as ZALVETIX.WS.Utils.Parametri.parametro[]).Length > 0)
            {
                _parametriDM_ParametriReceived(dummy as ZALVETIX.WS.Utils.Parametri.parametro[]);
            }
        }

        /// <summary>
        /// Three steps run in order: rebuild the names list, merge the name/value list, then
        /// rebuild each typed list from that merged list. Every typed list is published at the end,
        /// followed by ParamsListsReady.
        /// </summary>
        private void _parametriDM_ParametriReceived(ZALVETIX.WS.Utils.Parametri.parametro[] obj)
        {
            // Distinct keeps the names in the order they first appear in the reply.
            IEnumerable<string> _nomis = obj.Select(xx => xx.nome).Distinct();
            // The names list is rebuilt from scratch, so a MAP_KEYS entry added by the map-key
            // handler disappears here unless the reply also has a parameter named MAP_KEYS.
            if (_parametriNamesDropDownItems.Count > 0)
            {
                _parametriNamesDropDownItems.Clear();
            }
            foreach (string s in _nomis)
            {
                _parametriNamesDropDownItems.Add(s);
            }
            Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("PARAM_NAMES", _parametriNamesDropDownItems));

            // Controlli che i parametri esistano dentro _parametriDropDownItems

            List<object> _toRemove = new List<object>();
            // A pair counts as existing only if both nome and valore match. Stale pairs are only
            // collected here and removed after the add loop, so the list is never changed during
            // this foreach.
            foreach (ZALVETIX.WS.Utils.Parametri.parametro param in _parametriDropDownItems)
            {
                if (obj.Where<ZALVETIX.WS.Utils.Parametri.parametro>(p => p.nome.Equals(param.nome) && p.valore.Equals(param.valore)).Count() <= 0)
                {
                    _toRemove.Add(param);
                }
            }

            // controllo se ci sono nuovi parametri e valori e li aggiungo a _parametriDropDownItems
            foreach (ZALVETIX.WS.Utils.Parametri.parametro s in obj)
            {
                // New pairs are appended before stale ones are removed. Example: the list holds
                // (TIPO_GL,A) and (TIPO_GL,B), and the reply holds (TIPO_GL,B) and (TIPO_GL,C).
                // The list becomes A, B, C, then A is removed, leaving B, C.
                if (_parametriDropDownItems.Where<ZALVETIX.WS.Utils.Parametri.parametro>(pm => pm.nome.Equals(s.nome) && pm.valore.Equals(s.valore)).Count() < 1) { _parametriDropDownItems.Add(s); }
            }

            // cancello le coppia parametro/valore che non esistono più da _parametriDropDownItems
            if (_toRemove.Count > 0) { for (int i = _toRemove.Count(); i > 0; i--) { _parametriDropDownItems.Remove(_toRemove.ElementAt(i - 1) as ZALVETIX.WS.Utils.Parametri.parametro); } }

            // refresh elenchi più usati
            // tipi pallet

            IEnumerable<string> valoriPallet = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "TIPO_PALLET").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            // Each block below follows the same pattern. It selects the sorted, distinct values
            // for one name, removes list entries that are not among them, then appends the missing
            // values. Example: the list is [X, Z] and the values are [W, X, Y]. Z is removed, then
            // W and Y are appended, giving [X, W, Y].
            IEnumerable<string> _toRemoveEnu;
            _toRemoveEnu = _tipiPalletDropDownItems.Where(tipo => !valoriPallet.Contains(tipo));
            // Counting down over the lazy query removes the last matching entry each time, so the
            // index stays in range as the query shrinks.
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _tipiPalletDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriPallet)
            {
                if (_tipiPalletDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _tipiPalletDropDownItems.Add(valore); }
            }


            // tipi GL

            IEnumerable<string> valoriGL = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "TIPO_GL").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            _toRemoveEnu = _tipiGLDropDownItems.Where(tipo => !valoriGL.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _tipiGLDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriGL)
            {
                if (_tipiGLDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _tipiGLDropDownItems.Add(valore); }
            }

            // lingue
            IEnumerable<string> lang = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "LANG").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            // This sync also removes the blank entry and every resource language code unless a
            // LANG parameter has the same value. If no LANG parameters arrive, the language list
            // ends up empty.
            _toRemoveEnu = _lingueDropDownItems.Where(tipo => !lang.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _lingueDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in lang)
            {
                if (_lingueDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _lingueDropDownItems.Add(valore); }
            }

            // tipi OI
            IEnumerable<string> valoriOI = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "TIPO_OI").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            // The OI type list follows the same pattern, using TIPO_OI values.
            _toRemoveEnu = _tipiOIDropDownItems.Where(tipo => !valoriOI.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _tipiOIDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriOI)
            {
                if (_tipiOIDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _tipiOIDropDownItems.Add(valore); }
            }

            // tipi tabella
            IEnumerable<string> valoriTab = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "TIPO_TABELLA").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            // The table type list uses TIPO_TABELLA values.
            _toRemoveEnu = _tipiTabDropDownItems.Where(tipo => !valoriTab.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _tipiTabDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriTab)
            {
                if (_tipiTabDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _tipiTabDropDownItems.Add(valore); }
            }

            // tipi paragrafo
            IEnumerable<string> valoriParagrafo = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "TIPO_PARAGRAFO").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            // The paragraph list, TipiPar and TipiBloccoTesto are all filtered on TIPO_PARAGRAFO,
            // so all three end up holding the same values.
            _toRemoveEnu = _tipiParagrafoDropDownItems.Where(tipo => !valoriParagrafo.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _tipiParagrafoDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriParagrafo)
            {
                if (_tipiParagrafoDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _tipiParagrafoDropDownItems.Add(valore); }
            }

            // tipi par
            IEnumerable<string> valoriPar = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "TIPO_PARAGRAFO").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            _toRemoveEnu = _tipiParDropDownItems.Where(tipo => !valoriPar.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _tipiParDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriPar)
            {
                if (_tipiParDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _tipiParDropDownItems.Add(valore); }
            }

            // tipi img
            IEnumerable<string> valoriImm = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "TIPO_IMMAGINE").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            _toRemoveEnu = _tipiImmagineDropDownItems.Where(tipo => !valoriImm.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _tipiImmagineDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriImm)
            {
                if (_tipiImmagineDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _tipiImmagineDropDownItems.Add(valore); }
            }

            // tipi spaziatori
            IEnumerable<string> valoriSpaziatori = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "TIPO_SPAZIATORE").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            _toRemoveEnu = _spaziatoriDropDownItems.Where(tipo => !valoriSpaziatori.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _spaziatoriDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriSpaziatori)
            {
                if (_spaziatoriDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _spaziatoriDropDownItems.Add(valore); }
            }

            // tipi box ancorati
            IEnumerable<string> valoriBoxAncorato = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "TIPO_OGGETTO").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            // The anchored-box list is filled from TIPO_OGGETTO values and is published under that
            // name.
            _toRemoveEnu = _tipiBoxAncoratoDropDownItems.Where(tipo => !valoriBoxAncorato.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _tipiBoxAncoratoDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriBoxAncorato)
            {
                if (_tipiBoxAncoratoDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _tipiBoxAncoratoDropDownItems.Add(valore); }
            }

            // tipi blocco testo
            IEnumerable<string> valoriBloccoTesto = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "TIPO_PARAGRAFO").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            _toRemoveEnu = _tipiBloccoTestoDropDownItems.Where(tipo => !valoriBloccoTesto.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _tipiBloccoTestoDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriBloccoTesto)
            {
                if (_tipiBloccoTestoDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _tipiBloccoTestoDropDownItems.Add(valore); }
            }

            // tipi elemento
            IEnumerable<string> valoriElemento = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "TIPO_ELEMENTO").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            _toRemoveEnu = _tipiElementoDropDownItems.Where(tipo => !valoriElemento.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _tipiElementoDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriElemento)
            {
                if (_tipiElementoDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _tipiElementoDropDownItems.Add(valore); }
            }

            // supertemplates
            IEnumerable<string> valoriSupertemplate = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "SUPERTEMPLATE").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            // The supertemplate list is rebuilt from SUPERTEMPLATE values like the others.
            _toRemoveEnu = _supertemplatesDropDownItems.Where(tipo => !valoriSupertemplate.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _supertemplatesDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriSupertemplate)
            {
                if (_supertemplatesDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _supertemplatesDropDownItems.Add(valore); }
            }

            // stati vita
            IEnumerable<string> valoriSV = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "STATO_VITA").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            // The life-state list is filled from STATO_VITA values.
            _toRemoveEnu = _statiVitaDropDownItems.Where(tipo => !valoriSV.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _statiVitaDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriSV)
            {
                if (_statiVitaDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _statiVitaDropDownItems.Add(valore); }
            }

            // stati lavorazione
            IEnumerable<string> valoriSL = Globals.Item._parametriDropDownItems.
                                        Where(n => n.nome == "STATO_LAVORAZIONE").
                                        OrderBy(n => n.valore).Select(v => v.valore).Distinct();
            // The work-state list is filled from STATO_LAVORAZIONE values.
            _toRemoveEnu = _statiLavorazioneDropDownItems.Where(tipo => !valoriSL.Contains(tipo));
            for (int i = _toRemoveEnu.Count(); i > 0; i--)
            {
                _statiLavorazioneDropDownItems.Remove(_toRemoveEnu.ElementAt(i - 1));
            }
            foreach (string valore in valoriSL)
            {
                if (_statiLavorazioneDropDownItems.Where(pm => pm.Equals(valore)).Count() < 1) { _statiLavorazioneDropDownItems.Add(valore); }
            }

            // notify every user control
            try
            {
                // Each list goes out under its parameter name as the key. TipiPar and
                // TipiBloccoTesto are rebuilt above but are not published here.
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("TIPO_PALLET", _tipiPalletDropDownItems));
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("TIPO_GL", _tipiGLDropDownItems));
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("LANG", _lingueDropDownItems));
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("TIPO_OI", _tipiOIDropDownItems));
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("TIPO_TABELLA", _tipiTabDropDownItems));
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("TIPO_PARAGRAFO", _tipiParagrafoDropDownItems));
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("TIPO_IMMAGINE", _tipiImmagineDropDownItems));
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("TIPO_SPAZIATORE", _spaziatoriDropDownItems));
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("TIPO_OGGETTO", _tipiBoxAncoratoDropDownItems));
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("TIPO_ELEMENTO", _tipiElementoDropDownItems));
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("SUPERTEMPLATE", _supertemplatesDropDownItems));
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("STATO_VITA", _statiVitaDropDownItems));
                Mediator.NotifyColleagues<KeyValuePair<string, ObservableCollection<string>>>("ZALRANEX.SetDropdownTextList", new KeyValuePair<string, ObservableCollection<string>>("STATO_LAVORAZIONE", _statiLavorazioneDropDownItems));
                // The ready message goes out asynchronously, after the synchronous list updates
                // above.
                Mediator.NotifyColleaguesAsync<string>("ZALVETIX.Author.ParamsListsReady", "");
            }
            catch (NullReferenceException er)
            {
                Console.Write(er.Message);
            }

        }

        /// <summary>
        /// An add-only merge: new pairs are appended and nothing is ever removed, so the typed
        /// lists and the names list are not touched.
        /// </summary>
        private void _parametriDM_ParametriReceived_AfterStartUp(ZALVETIX.WS.Utils.Parametri.parametro[] obj)
        {
            foreach (ZALVETIX.WS.Utils.Parametri.parametro s in obj)
            {
                if (_parametriDropDownItems.Where<ZALVETIX.WS.Utils.Parametri.parametro>(pm => pm.nome.Equals(s.nome) && pm.valore.Equals(s.valore)).Count() < 1) { _parametriDropDownItems.Add(s); }
            }
        }

        /// <summary>
        /// Only requests the catalogue. The reply reaches
        /// _elencoParametriDM_ElencoParametriReceived through the handler attached in
        /// StartMainWorker.
        /// </summary>
        public void RefreshElencoParametriDropDownItems()
        {
            ElencoParametriDM.GetElencoParametri();
        }

        /// <summary>
        /// Replaces the catalogue contents in place with the received array, in array order.
        /// </summary>
        private void _elencoParametriDM_ElencoParametriReceived(ZALVETIX.WS.Utils.ElencoParametri.elencoBase[] obj)
        {
            // Clearing in place keeps the same collection instance for anyone already holding it.
            if (_elencoParametriDropDownItems.Count > 0)
            {
                _elencoParametriDropDownItems.Clear();
            }
            foreach (elencoBase b in obj)
            {
                _elencoParametriDropDownItems.Add(b);
            }
        }

        /// <summary>
        /// Applies the server info reply to the defaults, then publishes the whole dictionary and
        /// asks for the pallet configuration.
        /// </summary>
        public void _zalvetixInfoDM_ZalvetixInfoReceived(ZALVETIX.WS.ZalvetixInfo.zalvetixInfoOUTInfo obj)
        {
            // The handler detaches itself first, so it serves only the subscription GetServerInfo
            // made.
            ZalvetixInfoDM.ZalvetixInfoReceived -= _zalvetixInfoDM_ZalvetixInfoReceived;
            // When mandante is null, the config params are skipped too, and the defaults from
            // GetServerInfo are published unchanged.
            if (obj.mandante != null)
            {
                _serverConfig["mandante"] = obj.mandante.Trim();
                if (obj.config != null && obj.config.param != null)
                {
                    foreach (ZALVETIX.WS.ZalvetixInfo.zalvetixInfoOUTInfoConfigParam p in obj.config.param)
                    {
                        // Keys are always lowercased. Only the language value keeps its case.
                        // Example: "Language" with value " it-IT " is stored as language =
                        // "it-IT".
                        if (p.name.ToLower() == "language")
                        {
                            _serverConfig[p.name.ToLower()] = p.value.Trim();
                        }
                        else
                        {
                            // Other values are trimmed and lowercased. Example:
                            // "UseAuthentication" with value "True" is stored as useauthentication
                            // = "true", which is the form the default "false" uses.
                            _serverConfig[p.name.ToLower()] = p.value.Trim().ToLower();
                        }
                    }
                }
            }
            // Subscribers receive the dictionary instance itself rather than a copy.
            Mediator.NotifyColleagues<ObservableDictionary<string, string>>("ZALRANEX.SetAllServerConfig", _serverConfig);
            Mediator.NotifyColleaguesAsync<string>("ZALRANEX.Settings.GetConfigurationPallets", "success");
        }

        /// <summary>
        /// Returns the AuthorClipboard held by Singleton, not a field of this class.
        /// </summary>
        public AuthorClipboard Clipboard
        {
            get { return Singleton<AuthorClipboard>.Instance; }
        }
    }
}
