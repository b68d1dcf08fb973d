/*
 * Checks the Windows helpers one at a time: detecting .NET Framework and Firebird in the registry
 * before and after their install tasks, the results of the service control methods when the
 * service is missing or has no executable, and ending processes by the program's name. Whether a
 * call should return null or non-null depends on the service's state at that point.
 */
using Microsoft.Win32;
using Setup.Classes;
using Setup.Classes.Control;
using Setup.Classes.Tasks;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Setup.Tests
{
    /// <summary>
    /// Реестр, служба и процесс АРМ
    /// </summary>
    public class WindowsTests
    {
        /// <summary>
        /// The task constructors take the progress bar by ref, so it is held in a field.
        /// </summary>
        private MyProgressBar progressBar = new MyProgressBar();

        [Fact]
        public void NetFrameworkAndFirebird_FoundAfterTheirInstallers()
        {
            string[] keys = { "SOFTWARE\\Microsoft\\NET Framework Setup", "SOFTWARE\\Firebird Project" };
            // With false, DeleteSubKeyTree does not throw for a missing key. The same loop in
            // finally removes the keys the installers wrote.
            foreach (string key in keys)
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            try
            {
                Assert.False(Regedit.Check_NetFramework());
                Assert.Equal("", Regedit.GetFirebirdPath());

                new Task_InstallNetFramework(ref progressBar).Execute();
                new Task_InstallFirebird(ref progressBar).Execute();

                Assert.True(Regedit.Check_NetFramework());
                Assert.NotEqual("", Regedit.GetFirebirdPath());
                // The framework installer file is not left in the program folder afterwards.
                Assert.False(File.Exists($"{Config.Spolox_Path}\\{Config.Framework_Name}"));
            }
            finally
            {
                foreach (string key in keys)
                    Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }

        [Fact]
        public void Service_MissingOrStopped()
        {
            Stand.Clean();

            // Right after Clean there is no service: Start returns a non-null result, while Stop
            // and a repeated Uninstall return null.
            Assert.NotNull(SpoloxService.Start());
            Assert.Null(SpoloxService.Stop());
            Assert.NotNull(SpoloxService.Install()); //служба создана, но без исполняемого файла не запускается
            Assert.Null(SpoloxService.Stop());
            Assert.Null(SpoloxService.Uninstall());
            Assert.Null(SpoloxService.Uninstall());
        }

        [Fact]
        public void ProcessKill_EndsProcessesOfThatName()
        {
            string file = Path.Combine(Path.GetTempPath(), Config.Spolox_Name);
            // A copy of sleep under the program's name gives a process of that name that lives for
            // 60 seconds; overwrite lets the test run again.
            File.Copy("/bin/sleep", file, true);
            using (Process process = Process.Start(new ProcessStartInfo(file, "60") { UseShellExecute = false }))
            {
                Assert.Null(SpoloxProgram.ProcessKill());

                Assert.True(process.HasExited);
            }
        }
    }
}
