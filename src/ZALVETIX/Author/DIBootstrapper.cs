/*
 * Sets up the shared StructureMap container for the authoring application. It initializes the
 * entry point and registers a console log wrapper, then resolves the command registry and applies
 * an optional culture override from settings. It then registers singletons for the view model,
 * editors, translation, logging and dialogs. Finally it builds every plugin menu item and the view
 * model. Restart runs the setup once, and on each later call it empties the container of plugin
 * types instead.
 */
using System.Threading;
using System.Windows;
using ZALVETIX.Author.Command;
using ZALVETIX.Author.Plugin;
using ZALRANEX.Plugin;
using ZALVETIX.Author.ViewModel;
using ZALVETIX.Author.ViewModel.Mediator;
using ZALRANEX.Plugin.DI;
using StructureMap;
using ZALRANEX.Logger;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit;
using System.Globalization;
using MVVm.Core;
using MvvmDialogs;


namespace ZALVETIX.Author
{
    public class DIBootstrapper
    {
        public DIBootstrapper()
        {
        }

        /// <summary>
        /// Static entry point that creates a throwaway instance to run the setup and keeps no
        /// reference to it. It does not set _hasStarted; only Restart does.
        /// </summary>
        public static void Bootstrap(bool debug = false)
        {
            new DIBootstrapper().BootstrapStructureMap(debug);
        }

        // Bootstrapping of objects
        static bool _hasStarted = false;

        /// <summary>
        /// The resolved registry and view model are stored on the instance that ran the setup.
        /// </summary>
        ZALVETIX.Author.Command.Registry r;
        AuthorViewModel globalVM;

        public void BootstrapStructureMap(bool debug = false)
        {
            // The container is taken from the singleton entry point, and every registration and
            // resolution below goes through it.
            Container container = ZALRANEX.Plugin.DI.EntryPoint.Instance.Container;

            EntryPoint.Instance.Initialize(debug);

            container.Configure(x =>
                 {
                     // Registered first, before any resolution, so anything the container builds
                     // afterwards that asks for ILogWrapper gets this one DebugConsolLogWrapper
                     // object.
                     x.For<ZALRANEX.Logger.ILogWrapper>().Singleton().Use<DebugConsolLogWrapper>(new DebugConsolLogWrapper());
                 }
                );

            r = container.GetInstance<ZALVETIX.Author.Command.Registry>();

            string c = CultureInfo.CurrentCulture.Name;
            ISettings se = container.GetInstance<ISettings>();
            // The override applies only when the setting exists and differs from the current
            // culture name. For example, with current it-IT and CultureOverride en-US, the
            // thread's CurrentCulture becomes en-US, while the UI culture is left as it was. An
            // unknown culture name makes the CultureInfo constructor throw.
            if (se.Settings.ContainsKey("CultureOverride"))
            {
                string newCult = se.Settings["CultureOverride"].Value;
                if (c != newCult)
                {
                    c = newCult;
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(c);
                }
            }

            // Setup the extenral bridges
            ExternalCommunicator ec = container.GetInstance<ExternalCommunicator>();

            // Resolving ExternalCommunicator makes the container supply an instance here, before
            // the registrations below; the ToString result is discarded.
            ec.ToString();

            container.Configure(x =>
                {
                    //Plugin Dropdown
                    x.For<IDropdownTexts>().Singleton().Use<ZALVETIX.Author.Plugin.DropdownTexts>();
                    //Logger
                    x.For<IEventLoggers>().Singleton().Add<EventLoggers>(EventLoggers.Instance);
                    //Transaltion
                    x.For<ITranslationItems>().Singleton().Use<TranslationItemsXml>();
                    //View Model AuthorViewModel
                    x.For<AuthorViewModel>().Singleton().Use<AuthorViewModel>(new AuthorViewModel());

                    // These concrete types are marked singleton without a Use, so the container
                    // builds each one itself on first request and reuses it after that.
                    x.For<EKB>().Singleton();
                    x.For<OI>().Singleton();
                    x.For<Ricerca>().Singleton();
                    x.For<CodeBoxControl.SpellChecker>().Singleton();
                    x.For<ZALVETIX.Author.ViewModel.Spreadsheet.EditCell>().Singleton();
                    x.For<UnitHistoryVM>().Singleton();
                    // Dialog Service
                    x.For<IDialogService>().Singleton().Use<DialogService>(new DialogService());

                }
            );
            try
            {
                // Enumerating every registered IPluginMenuItem makes the container build each one;
                // the loop body is empty, so building them is the only effect.
                foreach (IPluginMenuItem t in container.GetAllInstances<IPluginMenuItem>())
                {
                }


                 globalVM = container.GetInstance<AuthorViewModel>();
            }
            catch (StructureMapException ex)
            {
                // A StructureMapException from building plugins or the view model ends the setup
                // here and only its message is read; globalVM stays unset if the failure came from
                // the plugins.
                string m = ex.Message;
            }
        }
        /// <summary>
        /// The static flag makes the first call run the full setup; every later call clears the
        /// container instead.
        /// </summary>
        public static void Restart()
        {
            if (_hasStarted)
            {
                // The predicate matches any non-null plugin type, so all of them are ejected and
                // removed; nothing is re-registered here.
                EntryPoint.Instance.Container.Model.EjectAndRemovePluginTypes(p => p != null);
            }
            else
            {
                Bootstrap();
                _hasStarted = true;
            }
        }
    }
}
