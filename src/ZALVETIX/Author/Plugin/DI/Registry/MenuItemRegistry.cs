/*
 * Builds a StructureMap registry that scans assemblies and executables from several places: the
 * application base directory, the directory holding this assembly, a "plugin" folder beside it
 * with its immediate subfolders, and a plugin folder under the user's local application data with
 * its subfolders. It then applies MenuItemSingletonConvention to every scanned type.
 */
using ZALVETIX.Author.Plugin.DI.RegistrationConventions;
using StructureMap;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ZALVETIX.Author.Plugin.DI.Registry
{
	public class MenuItemRegistry : StructureMap.Registry
	{
		/// <summary>
		/// Returns only the direct subdirectories of path, so plugins nested two levels deep are
		/// not scanned. Callers check Directory.Exists first, because Directory.GetDirectories
		/// throws on a missing path.
		/// </summary>
		private static List<string> GetDirectories(string path)
		{
			string[] directories = Directory.GetDirectories(path);
			List<string> result = new List<string>();
			if (directories != null && directories.Length > 0)
			{
				result.AddRange(directories.ToList());
			}
			return result;
		}

		public MenuItemRegistry()
		{
			this.Scan(scan =>
			{
				scan.AssembliesAndExecutablesFromApplicationBaseDirectory();
				string executableDirectoryPath = Path.GetDirectoryName(this.GetType().Assembly.Location);
				scan.AssembliesAndExecutablesFromPath(executableDirectoryPath);
				string pluginDirectoryPath = Path.Combine(executableDirectoryPath, "plugin");
				if (Directory.Exists(pluginDirectoryPath))
				{
					var subFolders = GetDirectories(pluginDirectoryPath);
					foreach (var subFolder in subFolders)
					{
						scan.AssembliesAndExecutablesFromPath(subFolder);
					}

					scan.AssembliesAndExecutablesFromPath(pluginDirectoryPath);
				}

				// Resolves to LocalApplicationData\ZALRANEX\Author\plugin. If that folder is
				// absent, this step is skipped without error.
				var appPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
				appPath = Path.Combine(appPath, "ZALRANEX");
				appPath = Path.Combine(appPath, "Author");
				appPath = Path.Combine(appPath, "plugin");

				if (Directory.Exists(appPath))
				{
					var subFolders = GetDirectories(appPath);
					foreach (var subFolder in subFolders)
					{
						scan.AssembliesAndExecutablesFromPath(subFolder);
					}

					scan.AssembliesAndExecutablesFromPath(appPath);
				}

				scan.With(new MenuItemSingletonConvention());
			});
		}
	}
}
