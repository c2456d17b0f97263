using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Plugin;
using ZALVETIX.Author.Plugin.ViewModel;
using MVVm.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace ZALRANEX.Spreadsheet.ViewModel
{
    /// <summary>
    /// ViewModel rrelativo alla sheet INFO delle tavole di zalranex.
    /// Permette di modificare agevolmente le informazioni di riferimento
    /// </summary>
    /// <seealso cref="MVVm.Core.MediatorEnabledViewModel{System.Object}" />
    public class TableInfo : MediatorEnabledViewModel<object>
    {
        /// <summary>
        /// reference to the global ISettings object
        /// </summary>
        private static ISettings _settings = null;
        /// <summary>
        /// Gets the Settings reference.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        public ISettings Settings
        {
            // Resolved from the container once and cached in a static field that all instances
            // share.
            get
            {
                if (_settings == null){
                    _settings = EntryPoint.Instance.Container.GetInstance<ISettings>();
                }
                return _settings;
            }
        }
        /// <summary>
        /// contains the values to write into the info sheet
        /// THAT NEED TO BE SYNC WITH THIS FIELD
        /// </summary>
        private Dictionary<int, string> _infos = null; 
        /// <summary>
        /// Gets the information data.
        /// This is the key data structure to be saved!
        /// </summary>
        /// <value>
        /// The information data.
        /// </value>
        public Dictionary<int, string> InfoData{
            // Created lazily, so the getter never returns null.
            get
            {
                if (_infos == null){
                    _infos = new Dictionary<int, string>();
                }
                return _infos;
            }
            // Replacing the dictionary raises change notifications for every info field. The new
            // dictionary must hold keys 0..16, because getters index it directly and a missing key
            // throws KeyNotFoundException.
            set{
                _infos = value;
                RequeryBindings();
            } 
        }
        /// <summary>
        /// Gets the info sheet fields.
        /// IT NEED TO BE SYNC WITH THE INFO SHEET!
        /// </summary>
        /// <value>
        /// The info sheet fields.
        /// </value>
        public string[] InfoSheetFields = new string[] {
            //Index
            "MANDANTE:",//0
            "COD. TABELLA:",//1
            "COD. EKBS:",//2
            "COD. GL:",//3
            "TIPO GL:",//4
            "REV. GL:",//5
            "COD. OI:",//6
            "TIPO OI:",//7
            "TIPO TABELLA:",//8
            "MOSTRA INTESTAZIONE:",//9
            "PRESET RIGHE:",//10
            "PRESET CONTENUTI COLONNE:",//11
            "PRESET PERCENTUALI COLONNE:",//12
            "TITOLO:",//13
            "SOTTOTITOLO:",//14
            "DESCRIZIONE PRIMA:",//15
            "DESCRIZIONE DOPO:",//16
        };

        /// <summary>
        /// The row constants are the indexes of InfoSheetFields and the keys of InfoData. All three
        /// must stay in step.
        /// </summary>
        const int DATA_COLUMN = 1;
        const int MANDANTE_ROW = 0;
        const int COD_TABELLA_ROW = 1;
        const int COD_EKB_ROW = 2;
        const int COD_GL_ROW = 3;
        const int TIPO_GL_ROW = 4;
        const int REV_GL_ROW = 5;
        const int COD_OI_ROW = 6;
        const int TIPO_OI_ROW = 7;
        const int TIPO_TABELLA_ROW = 8;
        const int MOSTRA_INTESTAZIONE_ROW = 9;
        const int PRESET_RIGHE_ROW = 10;
        const int PRESET_CONTENUTI_COLONNE_ROW = 11;
        const int PRESET_PERCENTUALI_COLONNE_ROW = 12;
        const int TITOLO_ROW = 13;
        const int SOTTOTITOLO_ROW = 14;
        const int DESCRIZIONE_PRIMA_ROW = 15;
        const int DESCRIZIONE_DOPO_ROW = 16;

        /// <summary>
        /// Initializes a new instance of the <see cref="TableInfo"/> class.
        /// </summary>
        public TableInfo() {
            init();
        }

        /// <summary>
        /// Inizialize all the data (empty string) of this ViewModel
        /// </summary>
        private void init() {
            // Fills keys 0 through 16 (DESCRIZIONE_DOPO_ROW) with empty strings, so every getter
            // finds its key.
            for (int k = 0; k <= DESCRIZIONE_DOPO_ROW; k++){
                InfoData.Add(k, "");
            }
        }

        /// <summary>
        /// Sets the information data values.
        /// </summary>
        /// <param name="infos">The infos.</param>
        [MediatorMessageSink("ZALRANEX.Spreadsheet.ViewModel.TableInfo.SetInfoData")]
        protected void SetInfoDataValues(object infos){
            // A message payload of any other type, or null, is ignored.
            if(infos is Dictionary<int, string>){
                InfoData = infos as Dictionary<int,string>;
            }
        }

        /// <summary>
        /// Gets the information data values.
        /// </summary>
        /// <param name="dummy">The dummy.</param>
        [MediatorMessageSink("ZALRANEX.Spreadsheet.ViewModel.TableInfo.GetInfoData")]
        protected void GetInfoDataValues(object dummy){
            // Replies with the InfoData instance itself, not a copy.
            Mediator.NotifyColleagues("ZALVETIX.Author.UserControl.SpreadsheetControl.GetTableInfo", InfoData);
        }



        #region StuffForAutocompletion
        /// <summary>
        /// Resolved from the container on every access.
        /// </summary>
        private IEkbViewModel _currentEKB
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<IEkbViewModel>();
            }
        }
        private IOiViewModel _currentOI
        {
            get
            {
                return EntryPoint.Instance.Container.GetInstance<IOiViewModel>();
            }
        }
        #endregion

        #region AutocompletionLISTS
        /// <summary>
        /// Generazioni l'elenco dei codici OI visibili
        /// </summary>
        private ObservableCollection<string> _codiciOI;
        /// <summary>
        /// Elenco dei codici OI utili alla compilazione dell'info sheet
        /// </summary>
        /// <value>
        /// The codici oi.
        /// </value>
        public ObservableCollection<string> CodiciOI {
            get {
                if (_codiciOI == null) {
                    _codiciOI = new ObservableCollection<string>();
                    // listen to destroy and create and refresh the list when the reference changes. 
                    _currentEKB.PropertyChanged += (object sender, PropertyChangedEventArgs e) => {
                        if(e.PropertyName == "Document") {
                            OnPropertyChanged("CodiciOI");
                            OnPropertyChanged("CodiciGL");
                            OnPropertyChanged("CodiciEKB");
                            OnPropertyChanged("CodiciTab");
                        }
                    };
                    _currentOI.PropertyChanged += (object sender, PropertyChangedEventArgs e) => {
                        if(e.PropertyName == "Document") {
                            OnPropertyChanged("CodiciOI");
                            OnPropertyChanged("CodiciTab");
                        }
                    };
                }
                // The list is rebuilt on every get, but the same collection instance is returned.
                // Every riferimento_oi must have an ns:id text node, and the OI document must have
                // an ns:id; otherwise .Value throws.
                _codiciOI.Clear();
                var res = _currentEKB.Document.SelectNodes("//ns:riferimento_oi", _currentEKB.NSMan);
                foreach (System.Xml.XmlNode item in res) {
                    _codiciOI.Add(item.SelectSingleNode("ns:id/text()", _currentEKB.NSMan).Value);
                }
                // The OI document's own id is appended after the referenced ones.
                _codiciOI.Add(_currentOI.Document.SelectSingleNode("//ns:id/text()", _currentOI.NSMan).Value);
                return _codiciOI;
            }
        }

        /// <summary>
        /// Elenco dei codici GL utili alla compilazione dell'info sheet
        /// </summary>
        private ObservableCollection<string> _codiciGL;
        /// <summary>
        /// Gets the codici gl.
        /// </summary>
        /// <value>
        /// The codici gl.
        /// </value>
        public ObservableCollection<string> CodiciGL {
            get {
                if (_codiciGL == null) {
                    _codiciGL = new ObservableCollection<string>();
                }
                _codiciGL.Clear();
                // Holds the id attribute of every gruppo_logico in the EKB document.
                var res = _currentEKB.Document.SelectNodes("//ns:gruppo_logico/@id", _currentEKB.NSMan);
                foreach (System.Xml.XmlNode item in res) {
                    _codiciGL.Add(item.Value);
                }
                return _codiciGL;
            }
        }

        /// <summary>
        /// Elenco dei codici EKB utili alla compilazione dell'info sheet
        /// </summary>
        private ObservableCollection<string> _codiciEKB;
        /// <summary>
        /// Gets the codici ekb.
        /// </summary>
        /// <value>
        /// The codici ekb.
        /// </value>
        public ObservableCollection<string> CodiciEKB {
            get {
                if (_codiciEKB == null) {
                    _codiciEKB = new ObservableCollection<string>();
                }
                _codiciEKB.Clear();
                // Holds at most one entry. A missing or empty codice leaves the list empty.
                if (_currentEKB.Document.SelectSingleNode("//ns:EKB_piatto/ns:codice/text()", _currentEKB.NSMan) != null) {
                    var value = _currentEKB.Document.SelectSingleNode("//ns:EKB_piatto/ns:codice/text()", _currentEKB.NSMan).Value;
                    if (!string.IsNullOrEmpty(value)) {
                        _codiciEKB.Add(value);
                    }
                }
                return _codiciEKB;
            }
        }

        /// <summary>
        /// Elenco dei codici tabella utili alla compilazione dell'info sheet
        /// </summary>
        private ObservableCollection<string> _codiciTab;
        /// <summary>
        /// Gets the codici tab.
        /// </summary>
        /// <value>
        /// The codici tab.
        /// </value>
        public ObservableCollection<string> CodiciTab {
            get {
                if (_codiciTab == null) {
                    _codiciTab = new ObservableCollection<string>();
                }
                _codiciTab.Clear();
                // Lists EKB tables first, then OI tables. Duplicates are not removed.
                if (_currentEKB.Document.SelectSingleNode("//ns:tabella/@id", _currentEKB.NSMan) != null) {
                    foreach (var item in _currentEKB.Document.SelectNodes("//ns:tabella/@id", _currentEKB.NSMan)) {
                        _codiciTab.Add((item as System.Xml.XmlNode).InnerText);
                    }
                }
                if (_currentOI.Document.SelectSingleNode("//ns:tabella/@id", _currentOI.NSMan) != null) {
                    foreach (System.Xml.XmlNode item in _currentOI.Document.SelectNodes("//ns:tabella/@id", _currentOI.NSMan)) {
                        _codiciTab.Add(item.InnerText);
                    }
                }
                return _codiciTab;
            }
        }

        #endregion

        #region TextComboBoxResourcesStuff
        private static IDropdownTexts _dropdownTexts = null;
        /// <summary>
        /// Gets the dropdown texts.
        /// </summary> 
        /// <value>
        /// The dropdown texts.
        /// </value>
        public IDropdownTexts DropdownTexts {
            get {
                if (_dropdownTexts == null) {
                    // A resolution failure is swallowed. The field stays null and resolution is
                    // retried on the next get, so TipiOi, TipiTabella and TipiGl return null
                    // meanwhile.
                    try {
                        _dropdownTexts = EntryPoint.Instance.Container.GetInstance<IDropdownTexts>();
                    } catch (System.Exception) {
                    }
                }
                return _dropdownTexts;
            }
        }
        /// <summary>
        /// Gets the tipi oi.
        /// </summary>
        /// <value>
        /// The tipi oi.
        /// </value>
        public ObservableCollection<string> TipiOi {
            get {
                if (DropdownTexts != null) {
                    return DropdownTexts["TIPO_OI"];
                } 
                return null;
            }
        }
        /// <summary>
        /// Gets the tipi tabella.
        /// </summary>
        /// <value>
        /// The tipi tabella.
        /// </value>
        public ObservableCollection<string> TipiTabella {
            get {
                if (DropdownTexts != null) {
                    return DropdownTexts["TIPO_TABELLA"];
                }
                return null;
            }
        }
        /// <summary>
        /// Gets the tipi gl.
        /// </summary>
        /// <value>
        /// The tipi gl.
        /// </value>
        public ObservableCollection<string> TipiGl {
            get {
                if (DropdownTexts != null) {
                    return DropdownTexts["TIPO_GL"];
                }
                return null;
            }
        }

        #endregion

        #region ChangeIDCommand
        RelayCommand _changeIDCommand;
        /// <summary>
        /// Gets the change identifier command.
        /// </summary>
        /// <value>
        /// The change identifier command.
        /// </value>
        public ICommand ChangeIDCommand {
            get {
                if (_changeIDCommand == null) {
                    // The parameter is matched case-insensitively against "oi", "gl" and "tab",
                    // and any other value is ignored. The new GUID string goes through the
                    // property setter, which raises the change notification.
                    _changeIDCommand = new RelayCommand((parameter) => {
                        if (!string.IsNullOrEmpty((parameter as string))) {
                            var param = (parameter as string);
                            if (param.ToLower() == "oi") {
                                CodOi = System.Guid.NewGuid().ToString();
                            } else if (param.ToLower() == "gl") {
                                CodGl = System.Guid.NewGuid().ToString();
                            } else if (param.ToLower() == "tab") {
                                CodTabella = System.Guid.NewGuid().ToString();
                            }
                        }
                    });
                }
                return _changeIDCommand;
            }
        }
        #endregion

        #region Localization
        /// <summary>
        /// Gets the localization translation.
        /// </summary>
        /// <value>
        /// The t.
        /// </value>
        public ITranslationItems T {
            // Resolved from the container on every access.
            get {
                return EntryPoint.Instance.Container.GetInstance<ITranslationItems>();
            } 
        }

        #endregion

        #region Field access
        /// <summary>
        /// Gets the data from cell.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        /// <returns></returns>
        private string getDataFromCell(int row, int column) {
            return InfoData[row];
        }
        /// <summary>
        /// Sets the data in cell.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        /// <param name="valToSet">The value to set.</param>
        private void setDataInCell(int row, int column, string valToSet)
        {
            // A missing key is added, so setters also work on a dictionary supplied through
            // SetInfoData.
            if (!InfoData.ContainsKey(row)){
                InfoData.Add(row, valToSet);
            }
            else{
                InfoData[row] = valToSet;
            }
        }

        /// <summary>
        /// Gets the boolean data from cell.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        /// <returns></returns>
        private bool getBoolDataFromCell(int row, int column)
        {
            // The check is case-insensitive, so the "True" written by bool.ToString reads back as
            // true. Empty or any other text reads as false.
            if (getDataFromCell(row, column).ToLower() == "true"){
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sets the boolean data in cell.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="column">The column.</param>
        /// <param name="valToSet">if set to <c>true</c> [value to set].</param>
        private void setBooleanDataInCell(int row, int column, bool valToSet)
        {
            setDataInCell(row, column, valToSet.ToString());
        }
        #endregion

        /// <summary>
        /// Reset the binding for all the properties. 
        /// </summary>
        public void RequeryBindings()
        {
            // These names must match the property names exactly, or bound fields will not refresh.
            OnPropertyChanged("Mandante");
            OnPropertyChanged("CodTabella");
            OnPropertyChanged("CodEkb");
            OnPropertyChanged("CodGl");
            OnPropertyChanged("TipoGl");
            OnPropertyChanged("RevGl");
            OnPropertyChanged("CodOi");
            OnPropertyChanged("TipoOi");
            OnPropertyChanged("TipoTabella");
            OnPropertyChanged("MostraIntestazione");
            OnPropertyChanged("PresetRighe");
            OnPropertyChanged("PresetContenutiColonne");
            OnPropertyChanged("PresetPercentualiColonne");
            OnPropertyChanged("Titolo");
            OnPropertyChanged("Sottotitolo");
            OnPropertyChanged("DescrizionePrima");
            OnPropertyChanged("DescrizioneDopo");
        }

        #region TableInfos
        /// <summary>
        /// Gets or sets the mandante.
        /// </summary>
        /// <value>
        /// The mandante.
        /// </value>
        public string Mandante { 
            get
            {
                // Reading an empty Mandante copies the value from Settings into InfoData. A read
                // can therefore change the data that gets saved.
                string res = getDataFromCell(MANDANTE_ROW, DATA_COLUMN);
                //try to get it from the settings
                if (string.IsNullOrEmpty(res) && !string.IsNullOrEmpty(Settings["Mandante"])){
                    setDataInCell(MANDANTE_ROW, DATA_COLUMN, Settings["Mandante"]);
                    res = getDataFromCell(MANDANTE_ROW, DATA_COLUMN);
                }
                return res;
            }
            set
            {
                setDataInCell(MANDANTE_ROW, DATA_COLUMN, value);
                OnPropertyChanged("Mandante");
            }
        }
        /// <summary>
        /// Gets the Tab code of the table
        /// </summary>
        /// <value>
        /// The cod tabella.
        /// </value>
        public string CodTabella
        {
            get
            {
                // Reading Mandante here can fill it from Settings as a side effect. The returned
                // value is the table code only.
                var res = Mandante;
                return getDataFromCell(COD_TABELLA_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(COD_TABELLA_ROW, DATA_COLUMN, value);
                OnPropertyChanged("CodTabella");
            }
        }
        /// <summary>
        /// Gets the Ekb code of the table
        /// </summary>
        /// <value>
        /// The cod ekb.
        /// </value>
        public string CodEkb
        {
            get
            {
                return getDataFromCell(COD_EKB_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(COD_EKB_ROW, DATA_COLUMN, value);
                OnPropertyChanged("CodEkb");
            }
        }
        /// <summary>
        /// Gets the gl code of the table
        /// </summary>
        /// <value>
        /// The cod gl.
        /// </value>
        public string CodGl
        {
            get
            {
                return getDataFromCell(COD_GL_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(COD_GL_ROW, DATA_COLUMN, value);
                OnPropertyChanged("CodGl");
            }
        }
        /// <summary>
        /// Gets the type of the gl code of the table
        /// </summary>
        /// <value>
        /// The type gl.
        /// </value>
        public string TipoGl
        {
            get
            {
                return getDataFromCell(TIPO_GL_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(TIPO_GL_ROW, DATA_COLUMN, value);
                OnPropertyChanged("TipoGl");
            }
        }
        /// <summary>
        /// Gets the revision number of the Gl code of the table
        /// </summary>
        /// <value>
        /// The rev gl.
        /// </value>
        public string RevGl
        {
            get
            {
                // An empty revision defaults to "1", and that default is stored in InfoData.
                string res = getDataFromCell(REV_GL_ROW, DATA_COLUMN);
                if (string.IsNullOrEmpty(res)){
                    setDataInCell(REV_GL_ROW, DATA_COLUMN, "1");
                    res = getDataFromCell(REV_GL_ROW, DATA_COLUMN);
                }
                return res;
            }
            set
            {
                setDataInCell(REV_GL_ROW, DATA_COLUMN, value);
                OnPropertyChanged("RevGl");
            }
        }
        /// <summary>
        /// Gets the Oi code of the table
        /// </summary>
        /// <value>
        /// The cod oi.
        /// </value>
        public string CodOi
        {
            get
            {
                return getDataFromCell(COD_OI_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(COD_OI_ROW, DATA_COLUMN, value);
                OnPropertyChanged("CodOi");
            }
        }
        /// <summary>
        /// Gets the type of the Oi code of the table
        /// </summary>
        /// <value>
        /// The type oi.
        /// </value>
        public string TipoOi
        {
            get
            {
                return getDataFromCell(TIPO_OI_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(TIPO_OI_ROW, DATA_COLUMN, value);
                OnPropertyChanged("TipoOi");
            }
        }
        /// <summary>
        /// Gets the type of the Table (TAB or TAM)
        /// </summary>
        /// <value>
        /// The type tabella.
        /// </value>
        public string TipoTabella
        {
            get
            {
                return getDataFromCell(TIPO_TABELLA_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(TIPO_TABELLA_ROW, DATA_COLUMN, value);
                OnPropertyChanged("TipoTabella");
            }
        }
        /// <summary>
        /// Flag to define if show the EKB header
        /// </summary>
        /// <value>
        /// <c>true</c> if [mostra intestazione]; otherwise, <c>false</c>.
        /// </value>
        public bool MostraIntestazione
        {
            get
            {
                return getBoolDataFromCell(MOSTRA_INTESTAZIONE_ROW, DATA_COLUMN);
            }
            set
            {
                setBooleanDataInCell(MOSTRA_INTESTAZIONE_ROW, DATA_COLUMN, value);
                OnPropertyChanged("MostraIntestazione");
            }
        }
        /// <summary>
        /// Gets the preset of rows
        /// </summary>
        /// <value>
        /// The preset righe.
        /// </value>
        public string PresetRighe
        {
            get
            {
                return getDataFromCell(PRESET_RIGHE_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(PRESET_RIGHE_ROW, DATA_COLUMN, value);
                OnPropertyChanged("PresetRighe");
            }
        }
        /// <summary>
        /// Gets the preset of the contents of each cell
        /// </summary>
        /// <value>
        /// The preset contenuti colonne.
        /// </value>
        public string PresetContenutiColonne
        {
            get
            {
                return getDataFromCell(PRESET_CONTENUTI_COLONNE_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(PRESET_CONTENUTI_COLONNE_ROW, DATA_COLUMN, value);
                OnPropertyChanged("PresetContenutiColonne");
            }
        }
        /// <summary>
        /// Gets the preset of the percentage of the size of each cell in the table.
        /// </summary>
        /// <value>
        /// The preset percentuali colonne.
        /// </value>
        public string PresetPercentualiColonne
        {
            get
            {
                return getDataFromCell(PRESET_PERCENTUALI_COLONNE_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(PRESET_PERCENTUALI_COLONNE_ROW, DATA_COLUMN, value);
                OnPropertyChanged("PresetPercentualiColonne");
            }
        }
        /// <summary>
        /// Gets the Title of the table
        /// </summary>
        /// <value>
        /// The titolo.
        /// </value>
        public string Titolo
        {
            get
            {
                return getDataFromCell(TITOLO_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(TITOLO_ROW, DATA_COLUMN, value);
                OnPropertyChanged("Titolo");
            }
        }
        /// <summary>
        /// Gets the Subtitle of the table
        /// </summary>
        /// <value>
        /// The sottotitolo.
        /// </value>
        public string Sottotitolo
        {
            get
            {
                return getDataFromCell(SOTTOTITOLO_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(SOTTOTITOLO_ROW, DATA_COLUMN, value);
                OnPropertyChanged("Sottotitolo");
            }
        }
        /// <summary>
        /// Gets the description of the table that goes before the table.
        /// </summary>
        /// <value>
        /// The descrizione prima.
        /// </value>
        public string DescrizionePrima
        {
            get
            {
                return getDataFromCell(DESCRIZIONE_PRIMA_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(DESCRIZIONE_PRIMA_ROW, DATA_COLUMN, value);
                OnPropertyChanged("DescrizionePrima");
            }
        }
        /// <summary>
        /// Gets the description of the table that goes after the table.
        /// </summary>
        /// <value>
        /// The descrizione dopo.
        /// </value>
        public string DescrizioneDopo
        {
            get
            {
                return getDataFromCell(DESCRIZIONE_DOPO_ROW, DATA_COLUMN);
            }
            set
            {
                setDataInCell(DESCRIZIONE_DOPO_ROW, DATA_COLUMN, value);
                OnPropertyChanged("DescrizioneDopo");
            }
        }

        #endregion
    }
}
