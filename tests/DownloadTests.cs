using Setup.Classes;
using Setup.Classes.Control;
using Setup.Classes.Tasks;
using System;
using System.IO;
using Xunit;

namespace Setup.Tests
{
    /// <summary>
    /// Загрузка с FTP сервера и выбор последней версии
    /// </summary>
    public class DownloadTests
    {
        private MyProgressBar progressBar = new MyProgressBar();

        [Fact]
        public void DownloadSpolox_DeletesLocalArchivesAndFetchesNewest()
        {
            Stand.Clean();
            Directory.CreateDirectory(Config.Spolox_Path);
            File.WriteAllText($"{Config.Spolox_Path}\\Spolox_1_0_0_0.7z", "");

            new Task_DownloadSpolox(ref progressBar).Execute();

            Assert.Equal(new[] { "Spolox_1_10_0_0.7z" }, Array.ConvertAll(Directory.GetFiles(Config.Spolox_Path, "*.7z"), Path.GetFileName));
            Assert.Equal(100, progressBar.Value);
        }

        [Fact]
        public void DownloadDatabase_MissingOnServer_ThrowsStepException()
        {
            string database = $"{Stand.FtpRoot}/{Config.FTP_DatabasePath}/{Config.DatabaseFile_Name}";
            File.Move(database, database + ".moved");
            try
            {
                Exception exception = Assert.ThrowsAny<Exception>(() => new Task_DownloadDatabase(ref progressBar).Execute());

                Assert.Equal("Не удалось загрузить базу данных", exception.Message);
                Assert.Contains("550", exception.InnerException.InnerException.InnerException.Message);
            }
            finally
            {
                File.Move(database + ".moved", database);
            }
        }

        [Fact]
        public void IsNewVersion_ComparesNumbersOfTheName()
        {
            Assert.True(Utils.IsNewVersion("Spolox_1_9_0_0.7z", "Spolox_1_10_0_0.7z", '_'));
            Assert.False(Utils.IsNewVersion("Spolox_1_10_0_0.7z", "Spolox_1_9_0_0.7z", '_'));
            Assert.False(Utils.IsNewVersion("Spolox_1_10_0_0.7z", "Spolox_1_10_0_0.7z", '_'));
            Assert.False(Utils.IsNewVersion("Spolox_0_0_0_0.7z", "Spolox.7z", '_'));
        }
    }
}
