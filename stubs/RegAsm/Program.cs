// Stand-in for RegAsm.exe, the Windows .NET Framework tool that registers an assembly for COM. It does the part
// InstallHelper needs: "/codebase <dll>" runs the dll's [ComRegisterFunction] methods and "/unregister <dll>" its
// [ComUnregisterFunction] methods, each given its class; under Mono the registry they write is Mono's own.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace RegAsm
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool unregister = args.Any(a => a.Equals("/unregister", StringComparison.OrdinalIgnoreCase));
            // Switches are "/" and a word; anything else (a Unix path starts with "/" too) is the file.
            string file = args.FirstOrDefault(a => !(a.StartsWith("/") && a.IndexOfAny(new[] { '/', '\\', '.' }, 1) < 0));
            if (file == null)
            {
                Console.WriteLine("RegAsm : error RA0000 : No input file has been specified");
                return 100;
            }
            if (Path.DirectorySeparatorChar != '\\') file = file.Replace('\\', Path.DirectorySeparatorChar);
            try
            {
                var assembly = Assembly.LoadFrom(Path.GetFullPath(file));
                var attribute = unregister ? typeof(ComUnregisterFunctionAttribute) : typeof(ComRegisterFunctionAttribute);
                foreach (var type in assembly.GetExportedTypes().Where(t => t.IsClass && t.GetCustomAttribute<ComVisibleAttribute>()?.Value != false))
                    foreach (var method in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.IsDefined(attribute, false)))
                        method.Invoke(null, new object[] { type });
                Console.WriteLine(unregister ? "Types un-registered successfully" : "Types registered successfully");
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("RegAsm : error RA0000 : " + (ex.InnerException ?? ex).Message);
                return 100;
            }
        }
    }
}
