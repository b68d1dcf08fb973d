using Setup.Classes;
using System.IO;
using Xunit;

namespace Setup.Tests
{
    /// <summary>
    /// Резервная копия, восстановление и скрипты базы данных на сервере Firebird
    /// </summary>
    public class DatabaseTests
    {
        [Fact]
        public void BackupRestoreAndScripts()
        {
            string folder = Path.Combine(Path.GetTempPath(), "spolox-database");
            string database = $"{folder}\\{Config.DatabaseFile_Name}";
            string backup = $"{folder}\\{Config.DatabaseFileBackup_Name}";
            string script = $"{folder}\\{Config.DatabaseUpdateScript_Name}";
            Directory.CreateDirectory(folder);
            File.Copy($"{Stand.FtpRoot}/{Config.FTP_DatabasePath}/{Config.DatabaseFile_Name}", database, true);
            File.Delete(backup);

            Assert.Null(new Database().Backup(database, backup));
            File.WriteAllText(script, "insert into EVENTS values (5, 'fifth');\ninsert into EVENTS values (6, 'sixth');");
            Assert.Null(new Database().SQLExecuteScript(database, script));
            Assert.Equal(3, Stand.Count(database, "select count(*) from EVENTS"));

            Assert.Null(new Database().Restore(backup, database));
            Assert.Equal(1, Stand.Count(database, "select count(*) from EVENTS"));

            File.WriteAllText(script, "insert into NO_SUCH_TABLE values (1);");
            Assert.NotNull(new Database().SQLExecuteScript(database, script));
        }
    }
}
