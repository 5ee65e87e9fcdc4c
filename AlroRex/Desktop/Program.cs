using System;
using System.Linq;

namespace AlroRex.Desktop
{
    static class Program
    {
        /// <summary>
        /// Starts the Remote Support Agent, or the Web System Checker with --system-checker.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            FormsHost.Host.Init();
            FormsHost.Host.Run(() => new App(args.Contains("--system-checker")));
        }
    }
}
