/*
 * Loads an assembly file and runs the first static method named Main that it finds, passing along
 * the remaining command-line arguments. Main's return value becomes the exit code, and usage
 * errors return 1.
 */
using System;
using System.Reflection;
using System.IO;

namespace Runx86
{
    public class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: Runx86 Assembly.exe [param1] [param2]"); 
                return 1;
            }

            if (! File.Exists(args[0]))
            {
                Console.WriteLine("File not found: " + args[0]);
                return 1;
            }

            string inputFilename = Path.GetFullPath(args[0]);

            var assembly = Assembly.LoadFile(inputFilename);
            Type startupType = null;
            MethodInfo method = null;
            string[] methodArgs;
            const BindingFlags mainFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;

            // Find assembly entry point
            foreach (var type in assembly.GetTypes())
            {
                // Each type is checked for Main(string[]) before a parameterless Main, and the
                // search stops at the first type in GetTypes order that has either.
                method = type.GetMethod("Main", mainFlags, null, new[] { typeof(string[]) }, null) ?? type.GetMethod("Main", mainFlags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    startupType = type;
                    break;
                }
            }

            if (startupType == null)
            {
                Console.WriteLine("Assembly entry point not found");
                return 1;
            }

            // For example, "Runx86 App.exe a b" produces ["a", "b"].
            methodArgs = new string[args.Length - 1];
            for (int i = 1; i < args.Length; i++)
            {
                methodArgs[i - 1] = args[i];
            }

            // The array is wrapped so it is passed as one argument and not spread across
            // parameters.
            var result = method.Invoke(null, method.GetParameters().Length == 0 ? null : new object[] { methodArgs });

            if (result != null)
            {
                // A void Main returns null, so the exit code is 0.
                return (int)result;
            }

            return 0;
        }
    }
}
