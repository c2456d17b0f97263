/*
 * Registers the presets module's types in the shared StructureMap container from EntryPoint, each
 * as a single instance per container, with SettaggiReader serving ISettings. Bootstrap runs the
 * registration on a new instance, and Restart uses a static flag to choose between registering and
 * clearing.
 */
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.Presets.DataModel;
using ZALVETIX.Author.Presets.ViewModel;

namespace ZALVETIX.Author.Presets
{
    public class DIBootstrapper
    {
        /// <summary>
        /// Only Restart sets this, so calling Bootstrap directly leaves it false.
        /// </summary>
        private static bool hasStarted;

        public DIBootstrapper() { }

        public static void Bootstrap()
        {
            var bootstrapper = new DIBootstrapper();
            bootstrapper.BootstrapStructureMap();
        }

        public void BootstrapStructureMap()
        {
            var container = EntryPoint.Instance.Container;
            container.Configure(x =>
            {
                x.For<ZALRANEX.Plugin.ISettings>()
                    .Singleton()
                    .Use<SettaggiReader>();
                x.For<ZALVETIX.Author.Presets.DataModel.Presets>().Singleton();
                x.For<ZALVETIX.Author.Presets.ViewModel.GestionePresetsStart>().Singleton();
                x.For<ZALVETIX.Author.Presets.ViewModel.GestionePresetsDettaglio>().Singleton();
                x.For<ZALVETIX.Author.Presets.ViewModel.GestionePresets>().Singleton();
            });

        }

        public static void Restart()
        {
            // On a later call the predicate matches every non-null type, so every type is ejected
            // and removed from the container's model and nothing is registered again.
            if (hasStarted)
            {
                var container = EntryPoint.Instance.Container;
                container.Model.EjectAndRemoveTypes(t => t != null);

            }
            else
            {
                Bootstrap();
                hasStarted = true;
            }
        }
    }

    public class RepositoryRegistry : StructureMap.Registry
    {
        public RepositoryRegistry()
        {
        }

    }


}
