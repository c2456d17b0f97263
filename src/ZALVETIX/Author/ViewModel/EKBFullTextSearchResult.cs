/*
 * Derives types from the search result ricercaCodiceEKBSOUTEKBSEKB for the author view models.
 * EKBFullTextResult and OIFullTextSearchResult add a parametro string that raises a change
 * notification when it is set. OIFullTextSearchResult and ListOINonAbbinatiResult compute
 * oi_codice and versione from codice on every read by splitting it on Ricerca.CODICE_SEPARATOR,
 * and store nothing. EKBSearchByCodeResult builds a new instance by copying six fields from an
 * existing one.
 */
using ZALVETIX.WS.EKB;
using System;
namespace ZALVETIX.Author.ViewModel
{
    public class EKBFullTextResult : ricercaCodiceEKBSOUTEKBSEKB
    {
        private string _parametro;
        public string parametro
        {
            get { return _parametro; }
            set { _parametro = value; RaisePropertyChanged("parametro"); }
        }
    }

    public class OIFullTextSearchResult : ricercaCodiceEKBSOUTEKBSEKB
    {
        private string _parametro;
        public string parametro
        {
            get { return _parametro; }
            set { _parametro = value; RaisePropertyChanged("parametro"); }
        }

        /// <summary>
        /// Recomputed on every read. Only a split into exactly two parts gives a value: for codice
        /// "A" + separator + "3" this returns "A". A null or empty codice, a codice without the
        /// separator, or one holding it twice (three parts) all give an empty string.
        /// </summary>
        public string oi_codice
        {
            get
            {
                string result = "";
                if (!String.IsNullOrEmpty(codice))
                {
                    string[] splitted = codice.Split(new string[] { Ricerca.CODICE_SEPARATOR }, StringSplitOptions.None);
                    if (splitted != null && splitted.Length == 2)
                    {
                        result = splitted[0];
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Uses the same split as oi_codice and returns the second part, so "A" + separator + "3"
        /// gives "3". The value is returned as a string and is not parsed into a number.
        /// </summary>
        public string versione
        {
            get
            {
                string result = "";
                if (!String.IsNullOrEmpty(codice))
                {
                    string[] splitted = codice.Split(new string[] { Ricerca.CODICE_SEPARATOR }, StringSplitOptions.None);
                    if (splitted != null && splitted.Length == 2)
                    {
                        result = splitted[1];
                    }
                }

                return result;
            }
        }
    }

    public class ListOINonAbbinatiResult : ricercaCodiceEKBSOUTEKBSEKB
    {
        /// <summary>
        /// Same rule as in OIFullTextSearchResult: the first of exactly two parts, otherwise an
        /// empty string.
        /// </summary>
        public string oi_codice
        {
            get
            {
                string result = "";
                if (!String.IsNullOrEmpty(codice))
                {
                    string[] splitted = codice.Split(new string[] { Ricerca.CODICE_SEPARATOR }, StringSplitOptions.None);
                    if (splitted != null && splitted.Length == 2)
                    {
                        result = splitted[0];
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The second of exactly two parts, otherwise an empty string.
        /// </summary>
        public string versione
        {
            get
            {
                string result = "";
                if (!String.IsNullOrEmpty(codice))
                {
                    string[] splitted = codice.Split(new string[] { Ricerca.CODICE_SEPARATOR }, StringSplitOptions.None);
                    if (splitted != null && splitted.Length == 2)
                    {
                        result = splitted[1];
                    }
                }

                return result;
            }
        }
    }

    public class EKBSearchByCodeResult : ricercaCodiceEKBSOUTEKBSEKB
    {
        /// <summary>
        /// Copies from a freshly created ricercaCodiceEKBSOUTEKBSEKB, so the copied fields take
        /// that type's defaults.
        /// </summary>
        public EKBSearchByCodeResult() : this(new ricercaCodiceEKBSOUTEKBSEKB()) {}

        /// <summary>
        /// Copies codice, both dates, mandante and both states from ekb. Members not listed here
        /// keep their defaults. ekb must not be null, because every line reads from it.
        /// </summary>
        public EKBSearchByCodeResult(ricercaCodiceEKBSOUTEKBSEKB ekb)
        {
            this.codice = ekb.codice;
            this.data_creazione = ekb.data_creazione;
            this.data_modifica = ekb.data_modifica;
            this.mandante = ekb.mandante;
            this.stato_lavorazione = ekb.stato_lavorazione;
            this.stato_vita = ekb.stato_vita;
        }
    }
}
