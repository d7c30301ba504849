// Stands in for the .NET Framework's regasm.exe, which writes an assembly's COM registration
// into the Windows registry; this one keeps a line per assembly in registry.txt beside itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Regasm
{
    class Regasm
    {
        static int Main(string[] args)
        {
            // Takes only "Assembly /codebase" and "/unregister Assembly".
            bool register = args.Length == 2 && args[1] == "/codebase";
            if (!register && !(args.Length == 2 && args[0] == "/unregister"))
            {
                Console.WriteLine("USAGE: regasm.exe Assembly /codebase | regasm.exe /unregister Assembly");
                return 1;
            }
            string path = Path.GetFullPath(register ? args[0] : args[1]);
            string name;
            try
            {
                name = AssemblyName.GetAssemblyName(path).FullName;
            }
            catch (Exception e) when (e is IOException || e is BadImageFormatException)
            {
                Console.WriteLine(path + " is missing or is no assembly");
                return 1;
            }
            string registry = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "registry.txt");
            List<string> lines = new List<string>(File.Exists(registry) ? File.ReadAllLines(registry) : new string[0]);
            int removed = lines.RemoveAll(line => line.Split('\t')[0] == name);
            if (register)
                lines.Add(name + "\t" + path);
            File.WriteAllLines(registry, lines.ToArray());
            if (register)
                Console.WriteLine("Registered " + name + " from " + path);
            else
                Console.WriteLine((removed > 0 ? "Unregistered " : "Was not registered: ") + name);
            return 0;
        }
    }
}
