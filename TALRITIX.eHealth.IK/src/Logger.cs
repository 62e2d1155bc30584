/*
 * Hands out log4net loggers and keeps their output folder and level in line with IKConfig. The
 * static constructor sets the starting log folder to the executing assembly's directory and
 * subscribes to IKConfig.OnConfigurationChanged. The first GetLogger call publishes global context
 * properties and configures log4net from an embedded XML resource. After that, every GetLogger
 * call and every configuration change runs the same handler. The handler moves the first
 * FileAppender to the configured folder and sets the level of every current logger.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using log4net;
using log4net.Appender;
using log4net.Config;
using TALRITIX.eHealth.IK.Konfiguracija;
using TALRITIX.eHealth.IK.Properties;

namespace TALRITIX.eHealth.IK
{
    /// <summary>
    /// Logger objektumokat biztosító osztály.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Guards the one-time log4net setup in GetLogger. It is set only after the XML
        /// configuration has been applied.
        /// </summary>
        private static bool configured;
        /// <summary>
        /// Published as "SpecificPath" only at the first configuration. Later it is replaced by
        /// ImenikLogiranja whenever ConfigureLoggingPath runs.
        /// </summary>
        private static string logFolder;

        static Logger()
        {
            configured = false;
            logFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // konfiguration change feliratkozása
            IKConfig.OnConfigurationChanged += IKConfig_OnConfigurationChanged;
        }

        /// <summary>
        /// Visszaadja a paraméterben megadott típushoz létrehozott loggert.
        /// </summary>
        /// <param name="type">Típus, amihez létrehozza a logger objektumot.</param>
        /// <returns>Logger objektum.</returns>
        public static ILog GetLogger(Type type)
        {
            if (!configured)
            {
                // specifikus properties a nezet szimpatikusabbára állításához
                GlobalContext.Properties["SpecificPath"] = logFolder;
                // Falls back to 0 if no process object is returned.
                GlobalContext.Properties["pid"] = Process.GetCurrentProcess() != null ? Process.GetCurrentProcess().Id : 0;
                GlobalContext.Properties["aver"] = Assembly.GetExecutingAssembly() != null && Assembly.GetExecutingAssembly().GetName() != null && Assembly.GetExecutingAssembly().GetName().Version != null
                                                  ? Assembly.GetExecutingAssembly().GetName().Version.ToString()
                                                  : string.Empty;

                var log4netConfigDoc = new XmlDocument();
                // LoadXml throws on malformed XML, and then configured stays false.
                log4netConfigDoc.LoadXml(Resources.Log4NetConfiguration);
                XmlConfigurator.Configure(log4netConfigDoc.DocumentElement);

                configured = true;
            }

            var logger = log4net.LogManager.GetLogger(type);

            // Runs on every call so that the logger just created also gets the configured level
            // and path.
            IKConfig_OnConfigurationChanged(IKConfig.Konfiguracija);

            return logger;
        }

        /// <summary>
        /// A konfigurációból beállítja a logger-eket.
        /// </summary>
        /// <param name="konfiguracija">A konfiguráció.</param>
        private static void IKConfig_OnConfigurationChanged(Konfiguracija.Konfiguracija konfiguracija)
        {
            if (konfiguracija != null)
            {
                if (!string.IsNullOrEmpty(konfiguracija.ImenikLogiranja))
                {
                    ConfigureLoggingPath(konfiguracija);
                }

                // The cast below assumes the default repository is a log4net Hierarchy.
                foreach (ILog logger in log4net.LogManager.GetCurrentLoggers())
                {
                    var log = (log4net.Repository.Hierarchy.Logger) logger.Logger;

                    // Maps 1 to Debug, 2 to Info, 3 to Warn and 4 to Error. Any other value, such
                    // as 0 or 5, enables All.
                    switch (IKConfig.Konfiguracija.NivoLogiranja)
                    {
                        case 1:
                            log.Level = log4net.Core.Level.Debug;
                            break;
                        case 2:
                            log.Level = log4net.Core.Level.Info;
                            break;
                        case 3:
                            log.Level = log4net.Core.Level.Warn;
                            break;
                        case 4:
                            log.Level = log4net.Core.Level.Error;
                            break;
                        default:
                            log.Level = log4net.Core.Level.All;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Beállítja a logolás helyét.
        /// </summary>
        /// <param name="konfiguracija">A konfiguracio.</param>
        private static void ConfigureLoggingPath(Konfiguracija.Konfiguracija konfiguracija)
        {
            // Any exception, such as FileInfo rejecting a null File, is swallowed. logFolder has
            // already changed by then.
            try
            {
                logFolder = konfiguracija.ImenikLogiranja;

                // Only the first FileAppender is redirected, and any other file appenders keep
                // their paths.
                var fileAppender = LogManager.GetRepository().GetAppenders()
                    .FirstOrDefault(appender => appender is FileAppender) as FileAppender;

                if (fileAppender != null)
                {
                    var originalFileInfo = new FileInfo(fileAppender.File);

                    // Keeps the original file name and swaps the folder. For example,
                    // "C:\app\ik.log" with folder "D:\logs" becomes "D:\logs\ik.log".
                    fileAppender.File = string.Format(logFolder + "\\{0}", originalFileInfo.Name);
                    // Reopens the appender at the new path.
                    fileAppender.ActivateOptions();
                }
            }
            catch (Exception)
            {
                // egyelore hibakezeles nelkul lenyelem, mert nincs amit csinalni
            }
        }
    }
}
