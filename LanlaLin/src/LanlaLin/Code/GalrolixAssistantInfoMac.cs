using Ionic.Zip;
using log4net;
using System;
using System.Linq;
using System.IO;

namespace LanlaLin.Code
{
    /// <summary>
    /// Mac collector; each step writes a report file in the current directory and then adds it to
    /// the zip, except the token step, whose entry is made in memory.
    /// </summary>
    public class GalrolixAssistantInfoMac : GalrolixAssistantInfo
    {
        private readonly ILog logger = LogManager.GetLogger(typeof(GalrolixAssistantInfoMac));

        #region constructor...

        public GalrolixAssistantInfoMac()
        { }

        #endregion constructor...

        public override void AddAssistantInfo(ZipFile zipFile)
        {
            // One failure stops every later step, but what is already in the zip stays there.
            try
            {
                string specialFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Library"); // "/Users/<myuser>/Library"
                string appSupportFolder = Path.Combine(specialFolder, "Application Support");

                // Scans, saved forms and syncs:
                AddAppDataDir(zipFile, appSupportFolder);
                // Both calls get the same root, so the listing describes exactly the folders that
                // AddAppDataDir dropped.
                AddAssistantDocumentSyncTempList(zipFile, appSupportFolder);

                // Galrolix Assistant logs:
                AddLogs(zipFile, "/tmp/kleosassistant_logs", "GalrolixAssistantLogs");

                // Output 'ps -ax' excluding processes that don't involve 'GalrolixAssistant'.
                AddMacProcessList(zipFile, "GalrolixAssistant.app", "AssistantProcesses.txt");

                // Output from the command line: lsregister -dump
                AddLaunchServiceDatabaseDump(zipFile, "GalrolixAssistantLsRegisterDump");

                // Galrolix Assistant token:
                AddGalrolixAssistantToken(zipFile, "SolritiaDalnovik:Galrolix:Assistant", "AssistantToken.txt");

                // Structured System Log:
                AddLogFile(zipFile, "/private/var/log/install.log");
                // Log files are placed at the zip root; a missing file is skipped silently.
                AddLogFile(zipFile, "/private/var/log/system.log");
            }
            catch (Exception ex)
            {
                logger.Error("Unable to zip the Galrolix Assistant data", ex);
            }
        }

        private void AddLogs(ZipFile zipFile, string galrolixAssistantLogsPath, string zipDirectoryName)
        {
            if (Directory.Exists(galrolixAssistantLogsPath))
            {
                zipFile.AddDirectory(galrolixAssistantLogsPath, zipDirectoryName);
            }
        }

        private void AddLogFile(ZipFile zipFile, string logFileName)
        {
            if (File.Exists(logFileName))
            {
                zipFile.AddFile(logFileName, "/");
            }
        }

        private void AddMacProcessList(ZipFile zipFile, string processCriteria, string reportFileName)
        {
            string processReport = RunCommand("ps", "-ax");
            // Output is split on Environment.NewLine, which matches the "\n" that ps writes on
            // this platform.
            string[] processReportLines = processReport.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Where(x => x.Contains(processCriteria)).ToArray();

            // A placeholder line is written when nothing matches, so the report is never empty.
            if (processReportLines.Count() > 0)
            {
                File.WriteAllLines(reportFileName, processReportLines);
            }
            else
            {
                File.WriteAllText(reportFileName, $"{ processCriteria } processes not found.");
            }

            zipFile.AddFile(reportFileName);
        }

        private void AddLaunchServiceDatabaseDump(ZipFile zipFile, string dumpFileName)
        {
            // Dump of Launch Service Database.
            string dump = RunCommand("/System/Library/Frameworks/CoreServices.framework/Frameworks/LaunchServices.framework/Support/lsregister", "-dump");

            // If lsregister fails, its empty stdout is still written and zipped.
            File.WriteAllText(dumpFileName, dump);

            zipFile.AddFile(dumpFileName);
        }

        /// <summary>
        /// Galrolix token is kept in a KeyChain entry.
        /// </summary>
        private void AddGalrolixAssistantToken(ZipFile zipFile, string entryName, string reportFileName)
        {
            // Galrolix Assistant token:
            string assistantToken = RunCommand("/usr/bin/security", "find-generic-password -w -a " + QuoteArgument(Environment.UserName) + " -s " + QuoteArgument(entryName));

            // Only whether the keychain holds a token goes into the zip, from memory: the secret
            // itself is neither written to disk nor shipped.
            zipFile.AddEntry(reportFileName, string.IsNullOrWhiteSpace(assistantToken) ? "Token not found." : "Token found.");
        }

        /// <summary>
        /// Wraps the value in double quotes and escapes backslashes and quotes. For example, a"b
        /// becomes "a\"b". Null becomes "".
        /// </summary>
        private static string QuoteArgument(string value)
        {
            return "\"" + (value ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// Returns stdout only; stderr is not redirected. A non-zero exit code is logged but does
        /// not stop the caller.
        /// </summary>
        private string RunCommand(string command, string args)
        {
            System.Diagnostics.Process Proc = new System.Diagnostics.Process();

            Proc.StartInfo.FileName = command;
            Proc.StartInfo.Arguments = args;
            Proc.StartInfo.UseShellExecute = false;
            Proc.StartInfo.RedirectStandardOutput = true;
            Proc.StartInfo.CreateNoWindow = true;

            try
            {
                Proc.Start();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
            }

            // Reading to the end before WaitForExit keeps a full stdout pipe from blocking the
            // child process forever.
            string result = Proc.StandardOutput.ReadToEnd();
            Proc.WaitForExit();
            int procExitCode = Proc.ExitCode;
            Proc.Close();

            if (procExitCode != 0)
            {
                logger.ErrorFormat("exit code: {0}", procExitCode);
            }

            return result;
        }
    }
}
