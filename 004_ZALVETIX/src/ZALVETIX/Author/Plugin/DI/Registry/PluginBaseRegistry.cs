using ZALRANEX.Behaviour.DataContext;
using ZALRANEX.Behaviour.Logic;
using ZALRANEX.Behaviour.Nexus;
using ZALRANEX.Behaviour.UI;
using ZALRANEX.Database.Common.Structure.Interface;
using ZALRANEX.Logger;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.ACL;
using ZALRANEX.Plugin.DI;
using ZALRANEX.Plugin.DI.Registry;
using ZALRANEX.Plugin.DI.RegistrationConventions;
using ZALVETIX.Author.Plugin.Properties;
using ZALVETIX.Author.ViewModel.Mediator;
using ZALVETIX.Services.EntryPackage.Connection;
using StructureMap;
using StructureMap.Configuration.DSL;
using StructureMap.Graph.Scanning;
using System;

namespace ZALVETIX.Author.Plugin.DI.Registry
{
	public class PluginBaseRegistry : StructureMap.Registry
	{
		public PluginBaseRegistry()
		{
			try
			{
				// Logging, event loggers and dropdown texts are single shared instances.
				For<ILogWrapper>().Singleton().Use(new LogWrapper("zalvetix.author", "", LogLevel.Debug, false, false));
				For<IEventLoggers>().Singleton().Use<EventLoggers>();
				For<IDropdownTexts>().Singleton().Use<DropdownTexts>();
				// Two translation sources are registered under distinct names, so both can be
				// resolved.
				For<ITranslationItems>().Use<TranslationItemsXml>()
							.Named("i18n-xml");
				For<ITranslationItems>().Use<TranslationtemsText>()
							.Named("i18n-text");


				For<ExternalCommunicator>().Singleton();

				Container container = EntryPoint.Instance.Container;
				// The embedded translations are loaded and merged into the container's existing
				// ITranslationItems. They are registered as a singleton only when that lookup
				// returns null.
				container.Configure(x =>
				{
					TranslationtemsText tr = new TranslationtemsText(container.GetInstance<ISettings>());

					tr.Load(typeof(WindowBase).Assembly.GetManifestResourceStream("ZALVETIX.Author.Plugin.Resources.translations.loc"));
					var i = container.GetInstance<ITranslationItems>();

					if (i == null)
					{
						For<ITranslationItems>().Singleton().Use(tr);
					}
					else
					{
						i.Merge(tr);
					}

				});
			}
			catch (Exception ex)
			{

			}
		}
	}
}
