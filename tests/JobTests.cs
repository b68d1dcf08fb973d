/*
 * Runs the installer's whole jobs on the stand and checks the result through the program's file
 * version, Firebird row counts, sc.exe output and the uninstall registry key. Each test starts
 * with Stand.Install, which cleans the machine and runs the default job, so no test depends on
 * what an earlier one left behind. The update tests then publish an archive to the FTP folder and
 * run the same default job again.
 */
using Setup.Classes;
using System;
using System.IO;
using Xunit;

namespace Setup.Tests
{
    /// <summary>
    /// Задания установщика от начала до конца: установка, обновление, неудачное обновление, удаление
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Returns 1 when a table with the substituted name exists and 0 when it does not, so it
        /// shows whether an update script created a table.
        /// </summary>
        private const string Tables = "select count(*) from rdb$relations where rdb$relation_name = '{0}'";

        [Fact]
        public void Install_PutsProgramDatabaseServiceAndEntry()
        {
            Stand.Install();

            Assert.Equal("1.10.0.0", Stand.Version());
            Assert.Equal(1, Stand.Count(Stand.DatabaseFile, "select count(*) from EVENTS"));
            Assert.Contains("RUNNING", Stand.Service());
            Assert.Equal("1.10.0.0", Stand.Uninstall("DisplayVersion"));
            Assert.Equal("Стенд установщика", Stand.Uninstall("Publisher"));
            // Points back at Setup.exe in the program folder with --delete, the same argument
            // Delete_RemovesServiceFolderAndEntry passes to Stand.Run.
            Assert.Equal($"{Config.Spolox_Path}\\Setup.exe --delete", Stand.Uninstall("UninstallString"));
        }

        [Fact]
        public void Update_InstallsNewerArchiveAndItsScriptAfterBackup()
        {
            Stand.Install();
            Stand.Publish("Spolox_1_11_0_0.7z");

            // The run takes no arguments, exactly like a fresh install; only the published 1.11
            // archive makes it an update.
            Stand.Run();

            Assert.Equal("1.11.0.0", Stand.Version());
            Assert.Equal(1, Stand.Count(Stand.DatabaseFile, string.Format(Tables, "JOURNAL")));
            // EVENTS goes from one row to two, so the database was kept and not replaced.
            Assert.Equal(2, Stand.Count(Stand.DatabaseFile, "select count(*) from EVENTS"));
            // The mask matches a backup named by date and time; exactly one is expected because
            // Install deleted the program folder first.
            Assert.Single(Directory.GetFiles($"{Config.Spolox_Path}\\{Config.Backup_FolderName}", "??-??-????_??-??-??.7z"));
            Assert.Equal("1.11.0.0", Stand.Uninstall("DisplayVersion"));
            Assert.Contains("RUNNING", Stand.Service());
        }

        [Fact]
        public void FailedUpdateScript_RestoresBackup()
        {
            Stand.Install();
            Stand.Publish("Spolox_1_12_0_0.7z");

            // The 1.12 script fails, and the exception from the step reaches the test through
            // Stand.Run.
            Exception exception = Assert.ThrowsAny<Exception>(() => Stand.Run());

            Assert.StartsWith("Не удалось обновить Сполох", exception.Message);
            Assert.Equal("1.10.0.0", Stand.Version());
            // The failed script's table is gone and EVENTS still has its one row, so the database
            // was restored from the backup.
            Assert.Equal(0, Stand.Count(Stand.DatabaseFile, string.Format(Tables, "BROKEN")));
            Assert.Equal(1, Stand.Count(Stand.DatabaseFile, "select count(*) from EVENTS"));
            Assert.Equal("1.10.0.0", Stand.Uninstall("DisplayVersion"));
        }

        [Fact]
        public void Delete_RemovesServiceFolderAndEntry()
        {
            Stand.Install();

            Stand.Run("--delete");

            Assert.False(Directory.Exists(Config.Spolox_Path));
            Assert.Null(Stand.Uninstall("DisplayVersion"));
            Assert.DoesNotContain("STATE", Stand.Service());
        }
    }
}
