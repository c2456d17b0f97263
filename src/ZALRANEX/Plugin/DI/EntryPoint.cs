/*
 * Provides one lazily created StructureMap container for the plugin, configured by scanning the
 * calling assembly and the assemblies and executables in the application base directory for
 * registries. Callers get the shared object through Instance and call Initialize before resolving
 * types. Passing debug also writes scanner diagnostics beside the executing assembly.
 */
using StructureMap;
using StructureMap.Graph;
using StructureMap.Graph.Scanning;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace ZALRANEX.Plugin.DI
{
    public class EntryPoint
    {
        private Container container;
        private static EntryPoint instance = null;

        public Container Container
        {
            get
            {
                // The container is built on first access, so Initialize and any other caller share
                // the same object.
                if (this.container == null)
                {
                    this.container = new Container();
                }
                return this.container;
            }
        }

        public static EntryPoint Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EntryPoint();
                }
                return instance;
            }
        }

        /// <summary>
        /// Private, so the only instance comes from Instance.
        /// </summary>
        private EntryPoint()
        {
        }

        public void Initialize(bool debug = false)
        {
            Container.Configure(x => x.Scan(scan =>
            {
                scan.TheCallingAssembly();
                scan.AssembliesAndExecutablesFromApplicationBaseDirectory();
                // Scanning only finds registries; the type mappings themselves come from those
                // registries.
                scan.LookForRegistries();
            }));

            if (debug)
            {
                //Write log file
                generateScannerLog();
            }

        }

        /// <summary>
        /// Each of the two log steps has its own try/catch, so a failure in the scan report does
        /// not stop the failed-assembly report, and errors never escape Initialize.
        /// </summary>
        private void generateScannerLog()
        {
            //StructureMap scanner log file to local directory
            try
            {
                var logDir = string.Format("{0}\\__SCANNER_LOG", (Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)));
                if (!Directory.Exists(logDir))
                    Directory.CreateDirectory(logDir);

                // The timestamp has one-second resolution, so two runs within the same second
                // overwrite the same file.
                var logPath = Path.Combine(logDir, string.Format("{0}{1}", DateTime.Now.ToString("yyyyMMddHHmmss"), ".txt"));
                // The field is already set because Initialize reached it through the Container
                // property first.
                File.WriteAllText(logPath, this.container.WhatDidIScan());
            }
            catch (Exception)
            { }

            try
            {
                var failedAssemblies = TypeRepository.FailedAssemblies();
                var sb = new System.Text.StringBuilder();

                foreach (var failedAssembly in failedAssemblies)
                {
                    // Each entry is the assembly's text, its load exception message, then a
                    // separator line.
                    sb.AppendFormat("{0}\n{1}\n----------\n", failedAssembly.ToString(), failedAssembly.Record.LoadException.Message);
                }

                var logDir = string.Format("{0}\\__SCANNER_LOG_FAILED", (Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)));
                if (!Directory.Exists(logDir))
                    Directory.CreateDirectory(logDir);

                var logPath = Path.Combine(logDir, string.Format("{0}{1}", DateTime.Now.ToString("yyyyMMddHHmmss"), ".txt"));
                File.WriteAllText(logPath, sb.ToString());
            }
            catch (Exception)
            { }
        }
    }
}
