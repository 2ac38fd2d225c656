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
            Assert.Equal(5, Program.Main(new[] { typeof(Adder).Assembly.Location, "2", "3" }));
        }

        [Fact]
        public void RefusesNoArgumentsMissingFileAndNoMain()
        {
            Assert.Equal(1, Program.Main(new string[0]));
            Assert.Equal(1, Program.Main(new[] { "no-such-file.exe" }));
            Assert.Equal(1, Program.Main(new[] { typeof(Assert).Assembly.Location }));
        }
    }
}
