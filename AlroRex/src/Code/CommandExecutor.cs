/*
 * Runs an external program without a window, captures its standard output and returns it as lines,
 * giving an empty array when the process fails to start or exits with a non-zero code.
 */
using System;
using System.Diagnostics;
using log4net;

namespace AlroRex.Code
{
    public class CommandExecutor
    {
        private static readonly ILog logger = LogManager.GetLogger(typeof(CommandExecutor));

        public static string[] Run(string filename, string arguments)
        {
            var res = new string[0];
            var cmd = new Process();
            cmd.StartInfo.FileName = filename;
            cmd.StartInfo.Arguments = arguments;
            cmd.StartInfo.UseShellExecute = false;
            cmd.StartInfo.RedirectStandardOutput = true;
            cmd.StartInfo.CreateNoWindow = true;
            try
            {
                cmd.Start();
            }
            catch (Exception ex)
            {
                logger.Error(ex);
                return res;
            }
            // Reading all output before WaitForExit keeps the child from blocking on a full output
            // pipe while this thread waits for it.
            var strOutput = cmd.StandardOutput.ReadToEnd();
            cmd.WaitForExit();
            var exitCode = cmd.ExitCode;
            cmd.Close();
            if (exitCode != 0)
            {
                logger.ErrorFormat("donet exit code: {0}", exitCode);
                return res;
            }
            // Blank lines are dropped, so output of "a", an empty line, then "b" yields two
            // elements.
            return strOutput.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
