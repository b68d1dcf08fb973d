/*
 * Downloads the current database file from FTP into the install folder's Database subfolder,
 * creating the subfolder first, as a single reported progress step. Failures are thrown, wrapped
 * twice with the same message.
 */
using Setup.Classes.Control;
using System;

namespace Setup.Classes.Tasks
{
    internal class Task_DownloadDatabase : TaskModel
    {
        public override string Name => "Загрузка базы данных";

        public Task_DownloadDatabase(ref MyProgressBar progressBar) : base(ref progressBar) { }

        internal override void Execute()
        {
            string databaseDirectory = $"{Config.Spolox_Path}\\{Config.Database_FolderName}";
            string local_FDBPath = $"{databaseDirectory}\\{Config.DatabaseFile_Name}";
            try
            {
                //Создаем директорию
                System.IO.Directory.CreateDirectory(databaseDirectory);

                //Загружаем актуальную базу данных
                ProgressDescription("Загружаем базу данных");
                // This is a one-step task, so progress is set to 1 of 1 before the download. The
                // download itself also receives the progress bar by reference.
                ProgressValue(1, 1);
                Exception ftpDatabaseDownloadException = new FTP(Config.FTP_User, Config.FTP_Password).DownloadFile(Config.FTP_Link, $"{Config.FTP_DatabasePath}/{Config.DatabaseFile_Name}", local_FDBPath, ref progressBar);
                if (ftpDatabaseDownloadException != null)
                {
                    throw new Exception("Не удалось загрузить базу данных", ftpDatabaseDownloadException);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Не удалось загрузить базу данных", ex);
            }
        }
    }
}
