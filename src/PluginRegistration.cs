/*
 * Registers or unregisters an assembly for COM by running regasm.exe hidden and waiting for it to
 * exit. Main picks the action from the first argument. Both actions find regasm through getNetDir,
 * which prefers the NETDIR variable and otherwise builds the framework folder from the Windows
 * folder and the running runtime version.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace PluginRegistration
{
    class PluginRegistration
    {
        /// <summary>
        /// A bare file name, so regasm resolves it against the current working directory.
        /// </summary>
        static string gdAssembly = "gdJeniuSPlugin.dll";

        [STAThread]
        static void Main(string[] args)
        {
            string command = null;
            if (args != null && args.Length > 0)
                command = args[0];

            // With no arguments the command stays null, and a null string falls through to the
            // default case.
            switch (command)
            {
                case "-register":
                    register();
                    break;
                case "-unregister":
                    unregister();
                    break;
                default:
                    printInstructions();
                    break;
            }
        }

        static void printInstructions()
        {
            Console.WriteLine("BrinoNor JeniuS plugin for google desktop registration utility");
            Console.WriteLine("USAGE: PluginRegistration.exe Params");
            Console.WriteLine("Valid Params:");
            Console.WriteLine(" -register");
            Console.WriteLine(" -unregister");
        }

        static void register()
        {
            // The /codebase switch records the file's path in the registry, so the assembly need
            // not sit in the global assembly cache.
            ProcessStartInfo psi = new ProcessStartInfo(getNetDir()+"regasm.exe", gdAssembly + " /codebase");
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            Process p = Process.Start(psi);
            // Blocks by polling every 200 ms, so the tool returns only after regasm has finished.
            while (!p.HasExited)
            {
                System.Threading.Thread.Sleep(200);
            }
        }

        static void unregister()
        {
            ProcessStartInfo psi = new ProcessStartInfo(getNetDir()+"regasm.exe", "/unregister " + gdAssembly);
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            Process p = Process.Start(psi);
            while (!p.HasExited)
            {
                System.Threading.Thread.Sleep(200);
            }
        }

        static string getNetDir()
        {
            // NETDIR points at regasm.exe's folder where the Windows runtime folder is missing, e.g. under Mono.
            string netDir = Environment.GetEnvironmentVariable("NETDIR");
            if (!String.IsNullOrEmpty(netDir))
                return netDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.System);
            // Takes the parent of the system folder, e.g. C:\Windows\System32 becomes C:\Windows.
            dir = Path.GetDirectoryName(dir);
            Version v = Environment.Version;
            // Runtime 2.0.50727 gives C:\Windows\Microsoft.NET\Framework\v2.0.50727\; the revision
            // number is left out.
            dir = dir + "\\Microsoft.NET\\Framework\\" + String.Format("v{0}.{1}.{2}", v.Major, v.Minor, v.Build)+"\\";
            return dir;
        }
        
    }
}
