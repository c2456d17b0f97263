using System;
using ZALRANEX.Plugin.DI;

namespace ZALVETIX.Author.UserControl
{
    /// <summary>
    /// The portal panel: the server's back office (the view model's Url) in a browser, opened with the login's
    /// Authorization header (Auth) whenever the view model finds the server's resources available.
    /// </summary>
    public partial class Launchpad : Plugin.UserControlBase
    {
        private ViewModel.Launchpad _vm;
        public ViewModel.Launchpad VM
        {
            get
            {
                if (_vm == null)
                {
                    _vm = EntryPoint.Instance.Container.GetInstance<ViewModel.Launchpad>();
                }
                return _vm;
            }
        }

        public Launchpad()
        {
            try
            {
                Name = "Launchpad";
                LabelKey = "MF_TAB_TITLE_LAUNCHPAD";
                InitializeComponent();
                DataContext = VM;
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }
        }

        /// <summary>
        /// Sent by the view model, from a worker thread, each time its check (when built, and on every
        /// "ZALRANEX.Login.Change") finds the resources available.
        /// </summary>
        [MVVm.Core.MediatorMessageSink("ZALRANEX.Login.Verified")]
        private void Open(object dummy)
        {
            Dispatcher.Invoke(new Action(() => browser.Navigate(new Uri(VM.Url), null, null, VM.Auth + "\r\n")));
        }
    }
}
