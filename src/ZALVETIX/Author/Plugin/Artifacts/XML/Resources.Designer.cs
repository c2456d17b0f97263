namespace ZALVETIX.Author.Plugin.Artifacts.XML {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZALVETIX.Author.Plugin.Artifacts.XML.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string blocco_testo {
            get {
                return ResourceManager.GetString("blocco_testo", resourceCulture);
            }
        }
        
        public static string box_ancorato {
            get {
                return ResourceManager.GetString("box_ancorato", resourceCulture);
            }
        }
        
        public static string box_ancorato_contenuto_immagine {
            get {
                return ResourceManager.GetString("box_ancorato_contenuto_immagine", resourceCulture);
            }
        }
        
        public static string box_ancorato_contenuto_testo {
            get {
                return ResourceManager.GetString("box_ancorato_contenuto_testo", resourceCulture);
            }
        }
        
        public static string box_ancorato_vuoto {
            get {
                return ResourceManager.GetString("box_ancorato_vuoto", resourceCulture);
            }
        }
        
        public static string campo_GL_gruppo_logico {
            get {
                return ResourceManager.GetString("campo_GL_gruppo_logico", resourceCulture);
            }
        }
        
        public static string contenuto_gruppo_logico {
            get {
                return ResourceManager.GetString("contenuto_gruppo_logico", resourceCulture);
            }
        }
        
        public static string contenuto_gruppo_logico_clipboard {
            get {
                return ResourceManager.GetString("contenuto_gruppo_logico_clipboard", resourceCulture);
            }
        }
        
        public static string contenuto_riferimento_oi {
            get {
                return ResourceManager.GetString("contenuto_riferimento_oi", resourceCulture);
            }
        }
        
        public static string contenuto_riferimento_oi_clipboard_insieme {
            get {
                return ResourceManager.GetString("contenuto_riferimento_oi_clipboard_insieme", resourceCulture);
            }
        }
        
        public static string contenuto_riferimento_oi_clipboard_many {
            get {
                return ResourceManager.GetString("contenuto_riferimento_oi_clipboard_many", resourceCulture);
            }
        }
        
        public static string contenuto_riferimento_oi_da_ricerca {
            get {
                return ResourceManager.GetString("contenuto_riferimento_oi_da_ricerca", resourceCulture);
            }
        }
        
        public static string contenuto_riferimento_oi_titolo {
            get {
                return ResourceManager.GetString("contenuto_riferimento_oi_titolo", resourceCulture);
            }
        }
        
        public static string ekb {
            get {
                return ResourceManager.GetString("ekb", resourceCulture);
            }
        }
        
        public static string zalvetix_xsd {
            get {
                return ResourceManager.GetString("zalvetix_xsd", resourceCulture);
            }
        }
        
        public static string elemento {
            get {
                return ResourceManager.GetString("elemento", resourceCulture);
            }
        }
        
        public static string elemento_clipboard {
            get {
                return ResourceManager.GetString("elemento_clipboard", resourceCulture);
            }
        }
        
        public static string immagine {
            get {
                return ResourceManager.GetString("immagine", resourceCulture);
            }
        }
        
        public static string item {
            get {
                return ResourceManager.GetString("item", resourceCulture);
            }
        }
        
        public static string LangCodes {
            get {
                return ResourceManager.GetString("LangCodes", resourceCulture);
            }
        }
        
        public static string map {
            get {
                return ResourceManager.GetString("map", resourceCulture);
            }
        }
        
        public static string natura_oi_atipico {
            get {
                return ResourceManager.GetString("natura_oi_atipico", resourceCulture);
            }
        }
        
        public static string natura_oi_flusso {
            get {
                return ResourceManager.GetString("natura_oi_flusso", resourceCulture);
            }
        }
        
        public static string natura_oi_map {
            get {
                return ResourceManager.GetString("natura_oi_map", resourceCulture);
            }
        }
        
        public static string natura_oi_spaziale {
            get {
                return ResourceManager.GetString("natura_oi_spaziale", resourceCulture);
            }
        }
        
        public static string paragrafo {
            get {
                return ResourceManager.GetString("paragrafo", resourceCulture);
            }
        }
        
        public static string paragrafo_clipboard {
            get {
                return ResourceManager.GetString("paragrafo_clipboard", resourceCulture);
            }
        }
        
        public static string paragrafo_clipboard_con_elementi {
            get {
                return ResourceManager.GetString("paragrafo_clipboard_con_elementi", resourceCulture);
            }
        }
        
        public static string rif_tab {
            get {
                return ResourceManager.GetString("rif_tab", resourceCulture);
            }
        }
        
        public static string spaziale_immagine {
            get {
                return ResourceManager.GetString("spaziale_immagine", resourceCulture);
            }
        }
        
        public static string spaziatore {
            get {
                return ResourceManager.GetString("spaziatore", resourceCulture);
            }
        }
        
        public static string tabella {
            get {
                return ResourceManager.GetString("tabella", resourceCulture);
            }
        }
        
        public static string value {
            get {
                return ResourceManager.GetString("value", resourceCulture);
            }
        }
        
        public static string versione_contenuto_riferimento_oi {
            get {
                return ResourceManager.GetString("versione_contenuto_riferimento_oi", resourceCulture);
            }
        }
    }
}
