/*
 * Runs the console program's Main through reflection against adapters written to a temporary
 * repository file, and checks its console output. Run writes the text, points WMI_REPOSITORY at
 * that folder, redirects Console.Out and calls the non-public static Main with null arguments. The
 * tests share the process-wide variable, console writer and static debug field.
 */
namespace ConsoleApp1.Tests
{
    using System;
    using System.IO;
    using System.Reflection;
    using Xunit;

    public class ProgramTests
    {
        private static readonly Type Program = Type.GetType("ConsoleApp1.Program, ConsoleApp1");

        /// <summary>
        /// A block with no ServiceName line; the debug test expects reading it to log 'Not found'
        /// and move on.
        /// </summary>
        private const string Lacking = "NetConnectionID=ralrora-tap0\n\n";

        private static string Run(string adapters)
        {
            var folder = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(folder, "Win32_NetworkAdapter.txt"), adapters);
            Environment.SetEnvironmentVariable("WMI_REPOSITORY", folder);
            var output = new StringWriter();
            Console.SetOut(output);
            Program.GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { null });
            return output.ToString();
        }

        [Fact]
        public void FindsTheTapAdapter()
        {
            // Only the last block has both ServiceName tap0901 and NetConnectionID ralrora-tap0,
            // so its PNPDeviceID follows 'ok#'.
            Assert.Equal("ok#ROOT\\NET\\1\n", Run(Lacking
                + "ServiceName=tap0901\nNetConnectionID=other\nPNPDeviceID=A\n\n"
                + "ServiceName=e1\nNetConnectionID=ralrora-tap0\nPNPDeviceID=B\n\n"
                + "ServiceName=tap0901\nNetConnectionID=\nPNPDeviceID=C\n\n"
                + "ServiceName=tap0901\nNetConnectionID=ralrora-tap0\nPNPDeviceID=ROOT\\NET\\1\n"));
        }

        [Fact]
        public void NotFound()
        {
            Assert.Equal("delete 'ralrora-tap0' error: adapter 'ralrora-tap0' not found\n", Run(""));
            // A non-matching adapter yields no output at all, unlike an empty file.
            Assert.Equal("", Run("ServiceName=tap0901\nNetConnectionID=other\nPNPDeviceID=A\n"));
        }

        [Fact]
        public void DebugListsTheAdapterAndErrors()
        {
            Program.GetField("debug").SetValue(null, true);
            try
            {
                Assert.Equal("enum adapter error: Not found\nfound adapter\n#################################\n"
                    + "ServiceName -> tap0901\nNetConnectionID -> ralrora-tap0\nSpeed -> null\nPNPDeviceID -> P\n"
                    + "deleted adapter\nok#P\n", Run(Lacking + "ServiceName=tap0901\nNetConnectionID=ralrora-tap0\nSpeed=\nPNPDeviceID=P\n"));
            }
            finally
            {
                // Reset in finally so later tests run without debug output.
                Program.GetField("debug").SetValue(null, false);
            }
        }
    }
}
