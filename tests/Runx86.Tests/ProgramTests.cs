using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;
using Xunit;

namespace Runx86.Tests
{
    // The program Runx86 starts in the job's test: its exit code is the sum of its arguments.
    public static class Adder
    {
        public static int Main(string[] args)
        {
            return int.Parse(args[0]) + int.Parse(args[1]);
        }
    }

    public class ProgramTests
    {
        [Fact]
        public void RunsMainOfTheAssemblyWithTheRemainingArguments()
        {
            var path = typeof(Adder).Assembly.Location;
            Assert.Equal(5, Program.Main(new[] { path, "2", "3" }));

            // A relative name is found from the current directory.
            var directory = Environment.CurrentDirectory;
            // The relative name is the path with its root cut off, so it resolves only while the
            // current directory is that root.
            var root = Path.GetPathRoot(path);
            Environment.CurrentDirectory = root;
            Assert.Equal(5, Program.Main(new[] { path.Substring(root.Length), "2", "3" }));
            Environment.CurrentDirectory = directory;

            // The usual private, overloaded Main, and a Main without parameters behind a type with an instance Main.
            Assert.Equal(2, Program.Main(new[] { Compile("class P { static int Main(string[] a) { return a.Length; } static int Main(int x) { return x; } }"), "x", "y" }));
            Assert.Equal(7, Program.Main(new[] { Compile("public class I { public int Main(string[] a) { return 1; } } class P { static int Main() { return 7; } }"), "x" }));
        }

        static string Compile(string source)
        {
            // Default parameters write the compiled assembly to a temporary file, so its path can
            // be handed to Program like any other file.
            return new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(), source).PathToAssembly;
        }

        [Fact]
        public void RefusesNoArgumentsMissingFileAndNoMain()
        {
            Assert.Equal(1, Program.Main(new string[0]));
            Assert.Equal(1, Program.Main(new[] { "no-such-file.exe" }));
            // The xunit assembly exists but has no Main, so this checks the third refusal.
            Assert.Equal(1, Program.Main(new[] { typeof(Assert).Assembly.Location }));
        }
    }
}
