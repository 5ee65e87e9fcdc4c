/*
 * Resolves the program's working folders under the application base directory or the temporary
 * folder, creating each on use. Every property getter goes through one helper, so reading a
 * property may create the folder on disk. A creation failure is only logged and the path is still
 * returned, so callers cannot assume the folder exists. ReportDir and LogDir resolve to the same
 * LOG folder, and the other log folders sit inside it.
 */
using log4net;
using System;
using System.Runtime;
using System.IO;

namespace LanlaLin.Code
{
    public class ProgramPath
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(ProgramPath));

        #region Public Properties...

        /// <summary>
        /// System Log folder
        /// </summary>
        public static string SystemLogDir
        {
            get
            {
                // With a base directory of C:\App\ this gives C:\App\LOG\System; CreateDirectory
                // also makes LOG if it is missing.
                return _GetFullDirectory(Path.Combine("LOG", "System"));
            }
        }

        /// <summary>
        /// Offcat Log Folder
        /// </summary>
        public static string OffCatLogDir
        {
            get
            {
                return _GetFullDirectory(Path.Combine("LOG", "OffCat"));
            }
        }

        /// <summary>
        /// OffCat Report Folder
        /// </summary>
        public static string ReportDir
        {
            get
            {
                return _GetFullDirectory("LOG");
            }
        }

        /// <summary>
        /// TV Folder
        /// </summary>
        public static string TVDir
        {
            get
            {
                return _GetFullDirectory("TV");
            }
        }

        /// <summary>
        /// OffCat Folder
        /// </summary>
        public static string OffCatDir
        {
            get
            {
                return _GetFullDirectory(Path.Combine("Tools", "OffCat"));
            }
        }

        /// <summary>
        /// Log Folder
        /// </summary>
        public static string LogDir
        {
            get
            {
                return _GetFullDirectory("LOG");
            }
        }

        /// <summary>
        /// Archive Folder
        /// </summary>
        public static string ArchiveDir
        {
            get
            {
                return _GetFullDirectory("Archive");
            }
        }

        public static string EventsDir
        {
            get
            {
                return _GetFullDirectory(Path.Combine("LOG", "Events"));
            }
        }
        #endregion

        /// <summary>
        /// Every member is static, so an instance carries no state.
        /// </summary>
        public ProgramPath()
        { }

        #region Helper Methods...
        private static string _GetFullDirectory(string dir)
        {
            // dir is relative, so Path.Combine appends it to the base directory; an absolute dir
            // would replace the base entirely.
            string fullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dir);

            try
            {
                // CreateDirectory also creates any missing parent folders and does nothing if the
                // folder already exists.
                if (!Directory.Exists(fullPath))
                    Directory.CreateDirectory(fullPath);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            return fullPath;
        }

        public static string WinSatPathFile()
        {
            // TEMP is tried first and TMPDIR is the fallback. If both are unset, the system's
            // temporary folder is used.
            string tempPath = Environment.GetEnvironmentVariable("TEMP");
            // A TEMP value of only whitespace counts as unset, and the same applies to TMPDIR
            // below.
            if (string.IsNullOrWhiteSpace(tempPath))
            {
                tempPath = Environment.GetEnvironmentVariable("TMPDIR");
            }
            // For example, TEMP=/var/tmp gives /var/tmp/WinSatFile.
            string winSatDir = Path.Combine(string.IsNullOrWhiteSpace(tempPath) ? Path.GetTempPath() : tempPath, "WinSatFile");

            try
            {
                if (!Directory.Exists(winSatDir))
                    Directory.CreateDirectory(winSatDir);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            // The path is returned even if creation failed and was only logged.
            return winSatDir;
        }
        #endregion

        #region public methods...

        /// <summary>
        /// Falls back to the system's temporary folder when neither variable is set.
        /// </summary>
        public static string GetTempPath()
        {
            string tempPath = Environment.GetEnvironmentVariable("TEMP");
            if (string.IsNullOrWhiteSpace(tempPath))
            {
                tempPath = Environment.GetEnvironmentVariable("TMPDIR");
            }
            // Uses the same lookup order as WinSatPathFile but adds no subfolder and creates
            // nothing.
            return string.IsNullOrWhiteSpace(tempPath) ? Path.GetTempPath() : tempPath;
        }
        #endregion
    }
}
