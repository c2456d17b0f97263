/*
 * Exposes the lists that fill drop-down controls through one static entry point. Globals.Item
 * reads the Instance of Singleton<SharedItems>, and each DropDownItems property returns the
 * matching member of that SharedItems. DropDownItems has no fields and caches nothing, so every
 * property get reads Globals.Item again. Sixteen of the lists are string collections; Parametri,
 * ElencoParametri and MapItems carry richer types.
 */
using System.Collections.ObjectModel;
using ZALVETIX.Author.Presets.DataModel;
using StructureMap;
using ZALVETIX.WS.Utils.Parametri;
using MVVm.Core;
using ZALRANEX;
using Microsoft.Collections.Extensions;


namespace ZALVETIX.Author.SharedInstances {
    public static class Globals
    {
        /// <summary>
        /// Nothing is stored here, so each access goes through
        /// Singleton&lt;SharedItems&gt;.Instance.
        /// </summary>
        public static SharedItems Item { get { return Singleton<SharedItems>.Instance; } }
    }


    /// <summary>
    ///Questa classe contiene gli oggetti che possono essere utilizzati per popolare le DropDownList
    /// </summary>
    public class DropDownItems {

        /// <summary>
        /// The constructor is private, so only code inside DropDownItems can create an instance;
        /// its properties rely only on Globals.
        /// </summary>
        private DropDownItems() { }

        public ObservableCollection<string> Supertemplates {
            get { return Globals.Item.SupertemplatesDropDownItems;  }
        }
        public ObservableCollection<string> ParametriNames {
            get { return Globals.Item.ParametriNamesDropDownItems;  }
        }
        /// <summary>
        /// Holds parametro objects, while ParametriNames above is a separate collection of plain
        /// strings.
        /// </summary>
        public ObservableCollection<ZALVETIX.WS.Utils.Parametri.parametro> Parametri {
            get { return Globals.Item.ParametriDropDownItems; }
        }
        public ObservableCollection<ZALVETIX.WS.Utils.ElencoParametri.elencoBase> ElencoParametri {
            get { return Globals.Item.ElencoParametriDropDownItems; }
        }
        public ObservableCollection<string> MapKeys {
            get { return Globals.Item.MapKeysDropDownItems; }
        }
        /// <summary>
        /// Unlike the flat lists around it, this maps each string key to a collection of string
        /// values.
        /// </summary>
        public MultiValueDictionary<string, string> MapItems {
            get { return Globals.Item.MapItemsDropDownItems; }
        }
        public ObservableCollection<string> TipiPallet {
            get { return Globals.Item.TipiPalletDropDownItems;  }
        }
        public ObservableCollection<string> TipiOI {
            get { return Globals.Item.TipiOIDropDownItems;  }
        }
        public ObservableCollection<string> TipiGL {
            get { return Globals.Item.TipiGLDropDownItems;  }
        }
        public ObservableCollection<string> TipiPar {
            get { return Globals.Item.TipiParDropDownItems;  }
        }
        public ObservableCollection<string> TipiImmagine {
            get { return Globals.Item.TipiImmagineDropDownItems;  }
        }
        public ObservableCollection<string> StatiVita {
            get { return Globals.Item.StatiVitaDropDownItems;  }
        }
        public ObservableCollection<string> StatiLavorazione {
            get { return Globals.Item.StatiLavorazioneDropDownItems;  }
        }
        public ObservableCollection<string> Spaziatori {
            get { return Globals.Item.SpaziatoriDropDownItems;  }
        }
        public ObservableCollection<string> TipiBoxAncorato {
            get { return Globals.Item.TipiBoxAncoratoDropDownItems;  }
        }
        public ObservableCollection<string> TipiBloccoTesto {
            get { return Globals.Item.TipiBloccoTestoDropDownItems;  }
        }
        public ObservableCollection<string> TipiParagrafo {
            get { return Globals.Item.TipiParagrafoDropDownItems;  }
        }
        public ObservableCollection<string> TipiElemento {
            get { return Globals.Item.TipiElementoDropDownItems;  }
        }

        /// <summary>
        /// The name differs from its source: this returns the LingueDropDownItems member of
        /// SharedItems.
        /// </summary>
        public ObservableCollection<string> LanguageCodes {
            get { return Globals.Item.LingueDropDownItems; }
        }

    }
}
