/*
 * Downloads the current database file from the FTP server into the Database subfolder of the
 * install folder, creating that folder first. Success returns null; a failure is wrapped twice,
 * with the download message inside the install message.
 */
using Setup.Classes.Control;
using System;
using System.IO;

namespace Setup.Classes.Commands
{
    /// <summary>
    /// Загрузка актуальной базы данных
    /// </summary>
    internal class Command_DownloadDatabase : CommandModel
    {        
        public override string Name => "Установка базы данных";

        public override Exception Execute(ref MyProgressBar progressBar)
        {
            string databaseDirectory = $"{Config.Spolox_Path}\\{Config.Database_FolderName}";
            string local_FDBPath = $"{databaseDirectory}\\{Config.DatabaseFile_Name}";
            try
            {
                //Создаем директорию
                Directory.CreateDirectory(databaseDirectory);

                //Загружаем актуальную базу данных
                Exception ftpDatabaseDownloadException = new FTP(Config.FTP_User, Config.FTP_Password).DownloadFile(Config.FTP_Link, $"{Config.FTP_DatabasePath}/{Config.DatabaseFile_Name}", local_FDBPath, ref progressBar);
                // The remote path is FTP_DatabasePath joined with the same file name used locally,
                // so the local and remote names always match.
                if (ftpDatabaseDownloadException != null)
                {
                    throw new Exception("Не удалось загрузить базу данных", ftpDatabaseDownloadException);
                }


                return null;
            }
            catch (Exception ex)
            {
                return new Exception("Не удалось установить базу данных", ex);
            }
        }
    }
}
