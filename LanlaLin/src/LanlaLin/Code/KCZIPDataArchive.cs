/*
 * Gathers diagnostic logs and settings files into an "ErrorLogs_" zip archive, or reuses a recent
 * one. ExistRecentZipErrorLogs checks the newest archive in the archive folder and either returns
 * its path or deletes the folder. CreateZipErrorLogs collects files from the app data, setup,
 * OffCAT, log, WinSAT and temp folders and adds assistant info last. It then saves the archive and
 * removes the log folder. AddLogFilesGalrolixSetup limits setup logs per product, and DeleteLogDir
 * encrypts the configuration cache when the log folder cannot be removed.
 */
using Ionic.Zip;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Globalization;

namespace LanlaLin.Code
{
    public class KCZIPDataArchive
    {
        /// <summary>
        /// Holds one setup log's path, its last write time, and the product name taken from its
        /// file name, so logs can be grouped by product and ordered by age.
        /// </summary>
        private class FileLogkleos
        {
            public string FullName { get; set; }
            public string ProductName { get; set; }
            public DateTime DateModified { get; set; }
        }

        private static readonly ILog logger = LogManager.GetLogger(typeof(KCZIPDataArchive));
        /// <summary>
        /// Public and static, so the worker a caller assigns here is shared by every call in the
        /// process; leaving it null turns progress reporting off.
        /// </summary>
        public static BackgroundWorker _BackgroundWorker = null;
        /// <summary>
        /// The same prefix names new archives and forms the search pattern for recent ones, so
        /// changing it hides archives written under the old prefix.
        /// </summary>
        private static string _NameFileZIP = "ErrorLogs_";

        /// <summary>
        /// The value is passed unchanged to ReportProgress, which throws when the assigned worker
        /// does not have WorkerReportsProgress set.
        /// </summary>
        private static void _BackgroundWorkerCheckProgress(int p)
        {
            if (_BackgroundWorker != null)
                _BackgroundWorker.ReportProgress(p);
        }

        private static string GetAssemblyShortName()
        {
            // GetCallingAssembly names the assembly of the method that called this one, so the
            // archive comment carries that assembly's short name.
            return Assembly.GetCallingAssembly().GetName().Name;
        }

        //Verify for a Recent Zip
        public static bool ExistRecentZipErrorLogs(out string ZIP_Fullname, int numberMinutesArchivelive, string archiveDir)
        {
            bool isRecent = false;
            // The out value starts empty, so callers get an empty path whenever no archive can be
            // reused.
            ZIP_Fullname = string.Empty;

            // GetFiles throws when archiveDir does not exist, and this method does not catch that
            // exception.
            var dir = new DirectoryInfo(archiveDir);

            // Files are sorted by last write time, so the last element is the newest archive.
            var files = dir.GetFiles(_NameFileZIP + "*.ZIP", SearchOption.TopDirectoryOnly).OrderBy(a => a.LastWriteTime).ToArray();//from oldest to newest

            if (files.Any())
            {
                var fileLatest = files[files.Length - 1];
                // Both times are local, so the age in minutes does not depend on the time zone.
                DateTime rightNow = DateTime.Now;

                // Example: an archive written 20 minutes ago counts as recent when
                // numberMinutesArchivelive is 30.
                isRecent = rightNow.Subtract(fileLatest.LastWriteTime).TotalMinutes <= numberMinutesArchivelive;

                if (isRecent)
                {
                    ZIP_Fullname = fileLatest.FullName;
                    logger.Info("Used a recent Zip file " + ZIP_Fullname + " created at: " + fileLatest.LastWriteTime.ToUniversalTime().ToString() + " (UTC)");
                }
                else
                {
                    // When the newest archive is too old, the whole archive folder is deleted,
                    // including every other file in it.
                    Directory.Delete(archiveDir, true);
                }
            }

            // The result is false both when no archive exists and when the newest one was too old
            // and the folder was removed.
            return isRecent;
        }

        //Create Error Logs Archive ZIP
        public static bool CreateZipErrorLogs(out string ZIP_Fullname, DataArchiveConfig config, GalrolixAssistantInfo galrolixAssistantInfo)
        {
            logger.Info("Creating Zip file");

            bool archiveReady = false;
            ZIP_Fullname = string.Empty;

            string appdataGalrolix = Path.Combine(config.AppDataPath, "Galrolix");

            string logDirGalrolix = Path.Combine(appdataGalrolix, "LOG");
            string profilesDirkleos = Path.Combine(appdataGalrolix, "Profiles");

            try
            {
                // The timestamp uses the invariant culture, so names sort by time whatever the
                // locale is.
                string file = _NameFileZIP + config.MachineInfo + "_" + DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + ".ZIP";

                // The path is set before anything is written, so after a failure the out value
                // still names a file that was never saved; callers must check the return value.
                ZIP_Fullname = Path.Combine(config.ArchiveDir, file);

                // Entries are collected in memory and the file is written only by Save further
                // down.
                using (var zip = new ZipFile(ZIP_Fullname))
                {
                    try
                    {
                        if (!config.SkipEncryption)
                        {
                            // The password must be set before entries are added, because it
                            // applies only to entries added after it is set.
                            zip.Password = config.ZipPassword;
                        }

                        if (Directory.Exists(logDirGalrolix))
                        {
                            // The second argument is the folder path inside the archive, so the
                            // log files keep a Galrolix\LOG layout.
                            zip.AddDirectory(logDirGalrolix, "\\" + "Galrolix" + "\\" + "LOG" + "\\");
                        }

                        if (Directory.Exists(profilesDirkleos))
                        {
                            zip.AddDirectory(profilesDirkleos, "\\" + "Galrolix" + "\\" + "Profiles" + "\\");
                        }

                        // The folder is created so the GetFiles call below cannot throw when it
                        // does not exist yet.
                        if (!Directory.Exists(appdataGalrolix))
                        {
                            Directory.CreateDirectory(appdataGalrolix);
                        }

                        // Only top-level files are taken, and each is added in its own try, so a
                        // file that cannot be added is logged as a warning and skipped.
                        foreach (var appDataFile in Directory.GetFiles(appdataGalrolix, "*.*", SearchOption.TopDirectoryOnly))
                        {
                            try
                            {
                                zip.AddFile(appDataFile, "\\" + "Galrolix");
                            }
                            catch (Exception ex)
                            {
                                logger.Warn(ex.Message);
                            }
                        }

                        var directoryInfoAppdataGalrolixSetup = new DirectoryInfo(config.GalrolixSetupPath);

                        // This helper catches its own errors, so a missing setup folder does not
                        // stop the archive here.
                        AddLogFilesGalrolixSetup(directoryInfoAppdataGalrolixSetup, zip);

                        // This GetFiles call throws when the setup folder is missing, and the
                        // inner catch then marks the whole archive as not ready.
                        foreach (var appDataGalrolixSetupFile in Directory.GetFiles(config.GalrolixSetupPath, "*.xml", SearchOption.TopDirectoryOnly))
                        {
                            try
                            {
                                zip.AddFile(appDataGalrolixSetupFile, "\\GalrolixSetup");
                            }
                            catch (Exception ex)
                            {
                                logger.Warn(ex.Message);
                            }
                        }

                        String appdataPathMicrosoftOffCat = Path.Combine(config.AppDataPath, "Microsoft", "OffCAT");
                        var directoryInfoAppdataMicrosoftOffCat = new DirectoryInfo(appdataPathMicrosoftOffCat);

                        // OffCAT is included only when its top level holds at least one file.
                        if (Directory.Exists(appdataPathMicrosoftOffCat) && directoryInfoAppdataMicrosoftOffCat.GetFiles().Any())
                            zip.AddDirectory(appdataPathMicrosoftOffCat, "OffCAT");

                        var directoryInfoOffCatLog = new DirectoryInfo(config.OffCatLogDir);

                        // An empty OffCat log folder is removed; a missing one or one that holds
                        // subfolders is left as it is.
                        if (directoryInfoOffCatLog.Exists && !directoryInfoOffCatLog.EnumerateFileSystemInfos().Any())
                            Directory.Delete(config.OffCatLogDir);

                        // LogDir goes to the archive root and is the folder removed after a
                        // successful save; if it is missing, AddDirectory throws and the archive
                        // fails.
                        zip.AddDirectory(config.LogDir, "\\");

                        // The WinSAT folder is added when any one of the three files exists.
                        if (File.Exists(Path.Combine(config.WinSatPathFile, "cpu.xml")) || File.Exists(Path.Combine(config.WinSatPathFile, "mem.xml")) || File.Exists(Path.Combine(config.WinSatPathFile, "dwm.xml")))
                            zip.AddDirectory(config.WinSatPathFile, "\\System\\WinSatFile\\");

                        if (File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.LogFileName)))
                        {
                            logger.Debug("last line of this log within the Archive");
                            zip.AddFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, config.LogFileName), "\\");
                        }

                        //Microsoft .NET Verifier tools log file(s)
                        var dotNetVerifierLogFiles = Directory.GetFiles(config.TempPath, "setupverifier_main_*.txt", System.IO.SearchOption.TopDirectoryOnly);
                        // These files have no per-file try, so one that cannot be added fails the
                        // whole archive.
                        foreach (var dotNetVerifierLogFile in dotNetVerifierLogFiles)
                            zip.AddFile(dotNetVerifierLogFile, "\\.NETverifier");

                        //last step
                        galrolixAssistantInfo.AddAssistantInfo(zip);

                        archiveReady = true;
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex);
                        archiveReady = false;
                    }

                    // Nothing is saved on failure, and LogDir is deleted only after a successful
                    // Save.
                    if (archiveReady)
                    {
                        zip.Comment = "Generated by: TelroVo - " + GetAssemblyShortName();

                        zip.Save();
                        logger.Info("Created Zip file");

                        //delete LogDir
                        DeleteLogDir(config.LogDir);
                    }
                }
            }
            catch (Exception ex)
            {
                // This outer catch covers the ZipFile constructor, Save and the log folder step,
                // which run outside the inner try.
                logger.Error(ex);
                archiveReady = false;
            }

            return archiveReady;
        }

        private static void AddLogFilesGalrolixSetup(DirectoryInfo directoryInfoAppdataGalrolixSetup, ZipFile zip)
        {
            try
            {
                // A null or missing folder adds nothing and raises no error.
                if (directoryInfoAppdataGalrolixSetup != null && directoryInfoAppdataGalrolixSetup.Exists)
                {
                    FileInfo[] fileInfosGalrolixSetupLog = directoryInfoAppdataGalrolixSetup.GetFiles("LOG *.txt", SearchOption.TopDirectoryOnly);
                    // The capture takes the leading non-digit text after "LOG " as the product
                    // name. Example: "LOG Setup 2.txt" gives "Setup ".
                    Regex regexFilenameLog = new Regex(@"^LOG (\D+).+\.txt");

                    var fileLogGalrolixInfos = new List<FileLogkleos>();

                    foreach (FileInfo fileInfo in fileInfosGalrolixSetupLog)
                    {
                        if (regexFilenameLog.IsMatch(fileInfo.Name))
                        {
                            var fileLogkleos = new FileLogkleos
                            {
                                DateModified = fileInfo.LastWriteTime,
                                FullName = fileInfo.FullName
                            };

                            // The regex is run a second time only to read the captured product
                            // name; the IsMatch check above makes sure the capture exists.
                            var regexResult = regexFilenameLog.Matches(fileInfo.Name);
                            if (regexResult.Count > 0)
                                fileLogkleos.ProductName = regexResult[0].Groups[1].Value;

                            fileLogGalrolixInfos.Add(fileLogkleos);
                        }
                    }

                    // Gives one entry for each distinct product name, so logs from different
                    // products are limited separately.
                    var productNames = fileLogGalrolixInfos.GroupBy(a => a.ProductName).Select(g => g.First().ProductName).ToArray();

                    foreach (var productName in productNames)
                    {
                        // Keeps the three most recent logs per product name.
                        var files = fileLogGalrolixInfos.Where(a => a.ProductName.Equals(productName)).OrderByDescending(b => b.DateModified).Take(3).ToList();
                        foreach (var file in files)
                        {
                            // Example: five logs for one product keep only the three newest, all
                            // placed in the GalrolixSetup folder.
                            zip.AddFile(file.FullName, @"\GalrolixSetup\");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }
        }

        /// <summary>
        /// The log folder is deleted with all its contents, and an error is logged instead of
        /// thrown.
        /// </summary>
        private static void DeleteLogDir(string logDir)
        {
            //In online and offline mode
            try
            {
                Directory.Delete(logDir, true);
                logger.InfoFormat("Directory Deleted: {0}", logDir);
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                // If the log folder cannot be deleted, the configuration cache file is encrypted
                // instead.
                ConfigurationCacheManager.EncryptFileXml();
            }
        }
    }
}
