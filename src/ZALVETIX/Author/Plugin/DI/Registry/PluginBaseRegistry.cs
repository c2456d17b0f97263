/*
 * Registers the shared services that plugins resolve: a singleton debug-level log wrapper, event
 * loggers, dropdown texts, a singleton ExternalCommunicator, and two named ITranslationItems
 * implementations. Any exception during registration is traced and swallowed, so the registry may
 * be left only partly filled.
 */
using ZALRANEX.Logger;
using ZALRANEX.Plugin;
using ZALRANEX.Plugin.DI;
using ZALVETIX.Author.ViewModel.Mediator;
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
				For<ILogWrapper>().Singleton().Use(new LogWrapper("zalvetix.author", "", LogLevel.Debug, false, false));
				For<IEventLoggers>().Singleton().Use<EventLoggers>();
				For<IDropdownTexts>().Singleton().Use<DropdownTexts>();
				For<ITranslationItems>().Use<TranslationItemsXml>()
							.Named("i18n-xml");
				For<ITranslationItems>().Use<TranslationtemsText>()
							.Named("i18n-text");


				For<ExternalCommunicator>().Singleton();

				// The embedded translations are loaded and merged into every ITranslationItems the
				// container builds, whichever implementation is registered later.
				For<ITranslationItems>().OnCreationForAll("embedded translations", (c, i) =>
				{
					// The handler resolves ISettings from the same build context, so creating any
					// ITranslationItems fails unless ISettings is registered somewhere in the
					// container.
					TranslationtemsText tr = new TranslationtemsText(c.GetInstance<ISettings>());

					tr.Load(typeof(WindowBase).Assembly.GetManifestResourceStream("ZALVETIX.Author.Plugin.Resources.translations.loc"));

					i.Merge(tr);

				});
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.TraceError("PluginBaseRegistry construction failed: " + ex);
			}
		}
	}
}
