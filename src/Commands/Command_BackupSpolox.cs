/*
 * Archives the install folder into a 7z in the backup folder while keeping the database
 * consistent. The live database file is first copied to a backup database file through
 * Database.Backup and then deleted, so the archive holds only that copy. The finally block
 * restores the live file from the copy and removes the copy, whether or not archiving worked. A
 * failure at any step comes back as one returned exception rather than a throw.
 */
using System;
using System.IO;

namespace Setup.Classes.Commands
{
    internal class Command_BackupSpolox : CommandModel
    {
        public override string Name => "Создание бекапа";

        /// <summary>
        /// Создание бекапа
        /// </summary>
        public override Exception Execute(ref Control.MyProgressBar progressBar)
        {
            string backupFolder = $"{Config.Spolox_Path}\\{Config.Backup_FolderName}";
            string databaseFile = $"{Config.Spolox_Path}\\{Config.Database_FolderName}\\{Config.DatabaseFile_Name}";
            string databaseBackupFile = $"{Config.Spolox_Path}\\{Config.Database_FolderName}\\{Config.DatabaseFileBackup_Name}";
            try
            {
                //Создаем папку для хранения резервных копий
                Directory.CreateDirectory(backupFolder);

                //Создаем резервную копию базы данных
                Exception backupDatabaseException = new Database().Backup(databaseFile, databaseBackupFile);
                // This stops the command before the live file is deleted, so a failed backup never
                // leaves the folder without a database.
                if (backupDatabaseException != null) 
                    throw new Exception("Не удалось создать бекап базы данных", backupDatabaseException);
                //Удаляем старую базу данных
                File.Delete(databaseFile);

                // This inner try makes the restore below run even when archiving throws or fails.
                try
                {
                    //Создаем архив
                    Exception createArhiveException = new SevenZip().Create(
                        path: $"{Config.Spolox_Path}\\*",
                        archivePath: backupFolder,
                        archiveName: $"{DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss")}.7z",
                        progressBar: ref progressBar,
                        exceptions: new string[] { "*.7z", "?nstall.exe", "backup", "logs", "?nstall_*.txt" }
                        );
                    // The archive name is the local time as day-month-year_hour-minute-second. A
                    // failure here is wrapped, and the finally restore still runs before it
                    // leaves.
                    if (createArhiveException != null)
                        throw new Exception("Не удалось заархивировать файлы", createArhiveException);
                }
                finally
                {
                    //Восстанавливаем базу данных
                    Exception restoreDatabaseException = new Database().Restore(databaseBackupFile, databaseFile);
                    // An exception here is thrown from the finally block, so it takes the place of
                    // any archive failure in the wrapped result.
                    if (restoreDatabaseException != null)
                        throw new Exception("Не удалось восстановить базу данных", restoreDatabaseException);
                    //Удаляем вспомогательный бекап
                    File.Delete(databaseBackupFile);
                }
                return null;
            }
            catch (Exception ex)
            {
                return new Exception("Не удалось создать бекап файлов", ex);
            }
        }
    }
}
