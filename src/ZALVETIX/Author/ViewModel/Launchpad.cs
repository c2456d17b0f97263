namespace ZALVETIX.Author.ViewModel
{
    using ZALRANEX.Plugin;
    using ZALVETIX.Author.Plugin.ViewModel;
    using MVVm.Core;
    using System;
    using System.Data;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Gestisce il progetto Launchpad.
    /// </summary>
    /// <remarks>
    /// Il Launchpad gestisce il portale nella sua interezza 
    /// permettendo di utilizzare anche le funzionalità del server.
    /// </remarks>
    public class Launchpad : AuthorViewModelBase
    {
        /// <summary>
        /// Specifica la disponibilità delle risorse del server.
        /// </summary>
        private bool _resourceAvailable;

        /// <summary>
        /// Restituisce l\'Url di esplorazione del portale.
        /// </summary>
        public string Url
        {
            get
            {
                // Without a configured server address the portal falls back to the local host
                // root, not the back-office page.
                if (Settings.PimSettings.server.address == null)
                    return "http://localhost/";
                else
                    return Settings.PimSettings.server.address + "/backoffice/index.html";
            }
        }

        /// <summary>
        /// Restituisce il tipo di autenticazione.
        /// </summary>
        public string Auth
        {
            get
            {
                var user = Settings["username"];
                // A null password becomes an empty one, so the header is still built as "user:"
                // with nothing after the colon.
                var pw = Settings["password"] != null ? Settings["password"].ToCharArray() : string.Empty.ToCharArray();
                var sb = new StringBuilder();
                sb.Append(pw);
                // ISO-8859-1 bytes of "user:password" are Base64 encoded; for example "a:b" gives
                // "YTpi". Characters outside Latin-1 cannot be carried in this header.
                var base64Auth = Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1").GetBytes(user + ":" + sb.ToString()));
                return "Authorization: Basic " + base64Auth;
            }
        }

        /// <summary>
        /// Imposta un flag che se true indica che le risorse del server sono correttamente acceessibili.
        /// </summary>
        public bool ResourceAvailable
        {
            get
            {
                return _resourceAvailable;
            }
            set
            {
                // Notification fires only on a real change, so repeated failed or repeated
                // successful tests raise no extra events.
                if (_resourceAvailable != value)
                {
                    _resourceAvailable = value;
                    OnPropertyChanged("ResourceAvailable");
                }
            }
        }
        #region Costruttori

        /// <summary>
        /// Inizializza una nuova istanza di <see cref="Launchpad"/>.
        /// </summary>
        public Launchpad()
        {
            // The embedded browser emulation is set only when it is missing, before the first
            // connection test.
            if (ViewModelHelper.InternetExplorerBrowserEmulation.IsBrowserEmulationSet() == false)
            {
                ViewModelHelper.InternetExplorerBrowserEmulation.SetBrowserEmulationVersion();
            }
            // The constructor runs the same check that a login change triggers, so availability is
            // known as soon as the view model exists.
            CheckAvailability(null);
        }


        #endregion Costruttori

        #region Metodi pubblici

        /// <summary>
        /// Se variano i dati di login questi vengono verificati confrontandoli col server,
        /// se il test va a buon fine viene lanciato un messaggio ed impostata la disponibilità delle risorse
        /// </summary>
        [MediatorMessageSink("ZALRANEX.Login.Change")]
        private void CheckAvailability(object obj)
        {
            // "ZALRANEX.Login.Verified" is broadcast only after a successful test; a failed test only
            // clears the flag.
            ResourceAvailable = Settings.TestConnection();
            if (ResourceAvailable)
            {
                Mediator.NotifyColleaguesAsync<string>("ZALRANEX.Login.Verified", "success");
            }
        }
        #endregion Metodi pubblici
    }
}
