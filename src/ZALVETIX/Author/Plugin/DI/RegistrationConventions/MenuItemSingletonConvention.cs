/*
 * Registers as a singleton IPluginMenuItem every concrete, constructible type that implements
 * IPluginMenuItem but not IPluginDocument. Each registration is named by the type's full name, so
 * several menu items can be registered side by side and resolved together.
 */
using StructureMap;
using StructureMap.Configuration.DSL;
using StructureMap.Graph;
using StructureMap.TypeRules;
using System.Linq;
using StructureMap.Graph.Scanning;

namespace ZALVETIX.Author.Plugin.DI.RegistrationConventions
{
	public class MenuItemSingletonConvention : IRegistrationConvention
	{
		public void ScanTypes(TypeSet types, StructureMap.Registry registry)
		{
			foreach (var type in types.FindTypes(TypeClassification.Concretes)
				.Where(type => type.CanBeCreated())
				.Where(type => type.AllInterfaces().Contains(typeof(IPluginMenuItem)))
				.Where(type => !type.AllInterfaces().Contains(typeof(IPluginDocument))))
			{
				registry.For(typeof(IPluginMenuItem))
						.Singleton()
						.Add(type)
						.Named(type.GetFullName());
			}
		}
	}
}
