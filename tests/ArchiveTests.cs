using Setup.Classes;
using Setup.Classes.Commands;
using Setup.Classes.Control;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Setup.Tests
{
    /// <summary>
    /// Бекап папки установки 7-Zip и восстановление из последнего бекапа
    /// </summary>
    public class ArchiveTests
    {
        private MyProgressBar progressBar = new MyProgressBar();

        [Fact]
        public void Backup_LeavesOutExceptions_RestoreTakesNewest()
        {
            Stand.Install();
            string marker = $"{Config.Spolox_Path}\\marker.txt";
            Directory.CreateDirectory($"{Config.Spolox_Path}\\logs");
            foreach (string excluded in new[] { "logs\\today.log", "Install.exe", "install_1.txt", "old.7z" })
                File.WriteAllText($"{Config.Spolox_Path}\\{excluded}", "");
            File.WriteAllText(marker, "first");
            Assert.Null(new Command_BackupSpolox().Execute(ref progressBar));
            Thread.Sleep(1100);
            File.WriteAllText(marker, "second");
            Assert.Null(new Command_BackupSpolox().Execute(ref progressBar));

            string[] backups = Directory.GetFiles($"{Config.Spolox_Path}\\{Config.Backup_FolderName}");
            Assert.Equal(2, backups.Length);
            string[] names = List(backups[0]);
            Assert.Contains("Spolox.exe", names);
            Assert.Contains($"{Config.Database_FolderName}/{Config.DatabaseFileBackup_Name}", names);
            Assert.DoesNotContain(names, name => name.StartsWith("logs") || name.StartsWith("backup") || name.EndsWith(".7z") || name.StartsWith("Install") || name.StartsWith("install"));

            File.Delete(marker);
            Assert.Null(new Command_RestoreSpolox().Execute(ref progressBar));
            Assert.Equal("second", File.ReadAllText(marker));
            Assert.Equal(1, Stand.Count(Stand.DatabaseFile, "select count(*) from EVENTS"));
        }

        [Fact]
        public void Extract_NoMatchingArchive_ReturnsException()
        {
            Stand.Install();

            Exception exception = new SevenZip().Extract(Config.Spolox_Path, "Nothing_*.7z", Config.Spolox_Path, ref progressBar);

            Assert.Contains("7-Zip завершился с кодом", exception.InnerException.Message);
        }

        //Имена в архиве по выводу 7zz
        private static string[] List(string archive) =>
            Stand.Output("7zz", $"l -slt \"{archive.Replace('\\', '/')}\"").Split('\n')
                .Where(line => line.StartsWith("Path = ")).Select(line => line.Substring(7)).Skip(1).ToArray();
    }
}
