/*
 * Registers the SettaggiReader instance with StructureMap as ISettings and IZalvetixSettings, both
 * named settings, and registers RestApi as a singleton.
 */
using StructureMap;
using ZALRANEX.Plugin;

namespace ZALVETIX.Services.Client
{
    public class RestApiRegistry : Registry
    {
        public RestApiRegistry()
        {
            For<ISettings>().Use(SettaggiReader.Instance).Named("settings");
            For<IZalvetixSettings>().Singleton().Use(SettaggiReader.Instance).Named("settings");
            For<RestApi>().Singleton();
        }
    }
}
