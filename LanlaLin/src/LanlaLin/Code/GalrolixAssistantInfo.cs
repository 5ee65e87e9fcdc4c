/*
 * Base for platform-specific collectors that fill an Ionic zip with assistant data: a subclass
 * implements AddAssistantInfo and passes its own application-data root to the two shared helpers.
 * Both helpers look in the same folder under that root. One copies the folder into the zip without
 * its document, sync and temp content, and the other records only those excluded files' paths and
 * times in a report.
 */
using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LanlaLin.Code
{
    public abstract class GalrolixAssistantInfo
    {
        #region Constants...

        /// <summary>
        /// These are instance readonly fields rather than const, so subclasses read them through
        /// the object; together with the application-data root they name the folder both helpers
        /// inspect.
        /// </summary>
        protected readonly string COMPANY_NAME = "Solritia Dalnovik";
        protected readonly string GALROLIX_ASSISTANT_NAME = "Galrolix Assistant";
        protected readonly string GALROLIX_ASSISTANT_APP_DATA_ZIP_DIR = "GalrolixAssistantAppData";
        protected readonly string GALROLIX_ASSISTANT_APP_SETTINGS_ZIP_DIR = "GalrolixAssistantAppSettings";
        protected readonly string GALROLIX_ASSISTANT_SQUIRREL_LOGS_ZIP_DIR = "GalrolixAssistantSquirrelLogs";
        protected readonly string GALROLIX_ASSISTANT_REDEMPTION_LOGS_ZIP_DIR = "GalrolixAssistantRedemptionLogs";

        #endregion

        public abstract void AddAssistantInfo(ZipFile zipFile);

        protected void AddAppDataDir(ZipFile zip, string appDataPath)
        {
            string galrolixAssistantAppDataPath = Path.Combine(appDataPath, COMPANY_NAME, GALROLIX_ASSISTANT_NAME);

            if (Directory.Exists(galrolixAssistantAppDataPath))
            {
                // The folder's contents go under the zip directory named by
                // GALROLIX_ASSISTANT_APP_DATA_ZIP_DIR, not under their disk path.
                zip.AddDirectory(galrolixAssistantAppDataPath, GALROLIX_ASSISTANT_APP_DATA_ZIP_DIR);

                // Remove the 'Documents', 'Sync' and 'Temp' folder & their contents from zip file.
                List<ZipEntry> documents = (from e in zip.Entries where e.FileName.Contains("/Documents/") select e).ToList();
                // The filters run over every entry in the zip, so entries added earlier by other
                // steps are also dropped if their paths contain these segments; ToList gathers the
                // matches first so the collection is not changed while it is enumerated.
                zip.RemoveEntries(documents);

                List<ZipEntry> syncs = (from e in zip.Entries where e.FileName.Contains("/Sync/") select e).ToList();
                zip.RemoveEntries(syncs);

                List<ZipEntry> temps = (from e in zip.Entries where e.FileName.Contains("/Temp/") select e).ToList();
                zip.RemoveEntries(temps);
            }
        }

        protected void AddAssistantDocumentSyncTempList(ZipFile zip, string appDataPath)
        {
            // This is a relative name, so the report is written to the current working directory
            // and later calls overwrite it.
            string reportFileName = "GalrolixAssistantDocumentSyncTempList.tsv";
            string galrolixAssistantAppDataPath = Path.Combine(appDataPath, COMPANY_NAME, GALROLIX_ASSISTANT_NAME);

            if (Directory.Exists(galrolixAssistantAppDataPath))
            {
                // List of 'Documents', 'Sync' and 'Temp' files.
                string[] reportLines = (from filename in Directory.GetFiles(
                                          galrolixAssistantAppDataPath
                                        , "*.*"
                                        , SearchOption.AllDirectories)
                                       where (filename.Contains("Documents") || filename.Contains("Sync")) || filename.Contains("Temp")
                                       select (
                                        $"{ filename }\t{ File.GetCreationTime(filename) }\t{ File.GetLastWriteTime(filename) }"
                                      )).ToArray();

                // Write it to a file.
                File.WriteAllLines(reportFileName, reportLines);
            }
            else
            {
                // A missing folder still produces a report file, so the zip always receives this
                // entry.
                File.WriteAllText(reportFileName, $"{ galrolixAssistantAppDataPath } does not exist.");
            }

            // Add matching files to zip file.
            zip.AddFile(reportFileName);
        }
    }
}
