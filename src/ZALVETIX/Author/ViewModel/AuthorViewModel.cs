/*
 * Base view model that turns mediator requests to open an object by its code into a deferred
 * data-model fetch plus messages to the main window. Each handler drops inputs that are not a
 * non-empty string and queues the fetch on the current dispatcher. It then asks the main window to
 * show the matching view and come to the front. The data models are looked up in the DI container
 * on every property access, so derived classes use whatever instance the container returns each
 * time.
 */
using System;

using ZALVETIX.Author.DataModel;

namespace ZALVETIX.Author.ViewModel
{
    public class AuthorViewModel : Plugin.ViewModel.AuthorViewModelBase
    {
        protected DataModel.EKB _ekbDM
        {
            get
            {
                return ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<DataModel.EKB>();
            }
        }
        protected DataModel.OI _oiDM
        {
            get
            {
                return ZALRANEX.Plugin.DI.EntryPoint.Instance.Container.GetInstance<DataModel.OI>();
            }
        }

        public AuthorViewModel() : base() { }

        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.Communication.LoadOI")]
        public void LoadOI(object oiCode)
        {
            string codice = oiCode as string;

            if (string.IsNullOrEmpty(codice)) { return; }

            try
            {
                // BeginInvoke only queues the call, so the fetch runs after both window messages
                // below are sent; the catch covers the queuing alone, not exceptions raised when
                // the fetch later runs.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(() => { _oiDM.GetOIDetails(codice, "1", this); }));
            }
            catch (Exception) { }

            // The main window gets a two-item array: the view tag, here "OI", and the code.
            Mediator.NotifyColleagues("ZALVETIX.Author.MainWindow.ShowView", new object[2] { "OI", codice });
            Mediator.NotifyColleagues("ZALVETIX.Author.MainWindow.BringToFront", "");
        }

        [MVVm.Core.MediatorMessageSink("ZALVETIX.Author.Communication.LoadEkb")]
        public void LoadEkb(object ekbCode)
        {
            string codice = ekbCode as string;

            if (string.IsNullOrEmpty(codice)) { return; }

            try
            {
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new System.Action(() => { _ekbDM.RestGetEKBDetails(codice, null, null, null); }));
            }
            catch (Exception) { }

            Mediator.NotifyColleagues("ZALVETIX.Author.MainWindow.ShowView", new object[2] { "EKB", codice });
            Mediator.NotifyColleagues("ZALVETIX.Author.MainWindow.BringToFront", "");
        }
    }
}
