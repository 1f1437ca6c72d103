/*
 * Starts the WPF application after hooking assembly resolution, so dependencies can be loaded from
 * resources embedded in the executable rather than from files on disk.
 */
using System;
using System.IO;
using System.Reflection;

namespace MelviVio
{
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            // The handler must be attached before App.Main runs, or any assembly the application
            // needs at startup could fail to resolve.
            AppDomain.CurrentDomain.AssemblyResolve += OnResolveAssembly;
            App.Main();
        }

        private static Assembly OnResolveAssembly(object sender, ResolveEventArgs args)
        {
            Assembly exeAssembly = Assembly.GetExecutingAssembly();
            AssemblyName exeAssemblyName = exeAssembly.GetName();
            AssemblyName assemblyName = new AssemblyName(args.Name);
            string resourceName = "";
            // A requested name containing the executable's own name is mapped to its compiled
            // application resources instead of to a DLL resource.
            if (assemblyName.Name.Contains(exeAssemblyName.Name))
            {
                resourceName = exeAssemblyName.Name + ".App.g.resources";
            }
            else
            {
                resourceName = assemblyName.Name + ".dll";
                if (assemblyName.CultureInfo != null && !assemblyName.CultureInfo.Equals(System.Globalization.CultureInfo.InvariantCulture))
                {
                    // Culture-specific assemblies are looked up with the culture as a prefix, e.g.
                    // "zh-CN.Foo.dll". A name without a culture has a null CultureInfo and keeps "Foo.dll".
                    resourceName = String.Format("{0}.{1}", assemblyName.CultureInfo, resourceName);
                }
                // Names that match any of these four entries are looked up under an added
                // "Infrastructure." prefix.
                if (resourceName.Contains("HZH_Controls")
                    || resourceName.Contains(EmbeddedData.StringTable.GetString(2110))
                    || resourceName.Contains(EmbeddedData.StringTable.GetString(2175))
                    || resourceName.Contains(EmbeddedData.StringTable.GetString(2240)))
                {
                    resourceName = String.Format("Infrastructure.{0}", resourceName);
                }
            }

            using (Stream stream = exeAssembly.GetManifestResourceStream(resourceName))
            {
                // Returning null leaves resolution to the runtime, which then reports the usual
                // load failure.
                if (stream == null)
                {
                    return null;
                }
                // The buffer is sized from the stream length and filled with a single Read before
                // the bytes are loaded as an assembly.
                byte[] buffer = new byte[stream.Length];
                stream.Read(buffer, 0, buffer.Length);
                return Assembly.Load(buffer);
            }
        }
    }
}
