/*
 * Rolls the install folder back to the newest backup archive. It selects the .7z in the backup
 * folder with the latest creation time and extracts it over the install folder. It then restores
 * the live database from the backup database file carried in the archive and deletes that file.
 * Failures are thrown wrapped.
 */
using System;
using System.IO;

namespace Setup.Classes.Tasks
{
    internal class Task_RestoreSpolox : TaskModel
    {
        public override string Name => "Восстановление АРМ \"Сполох\"";

        internal override void Execute()
        {
            string backupDirectory = $"{Config.Spolox_Path}\\{Config.Backup_FolderName}\\";
            string databaseDirectory = $"{Config.Spolox_Path}\\{Config.Database_FolderName}\\";

            try
            {
                //Поиск самого свежего архива в папке
                FileSystemInfo lastSespolArchive = null;
                // GetFileSystemInfos throws DirectoryNotFoundException if the backup folder is
                // missing, and the catch wraps it.
                FileSystemInfo[] backupDirFileSystems = new DirectoryInfo(backupDirectory).GetFileSystemInfos();
                if (backupDirFileSystems == null)
                    throw new Exception($"Не найдены файлы в пути: {backupDirectory}");
                foreach (FileSystemInfo sespolArchive in backupDirFileSystems)
                {
                    // The extension must equal .7z exactly, case included; subfolders are listed
                    // too but never match.
                    if (sespolArchive.Extension == ".7z")
                    {
                        if (lastSespolArchive == null)
                        {
                            lastSespolArchive = sespolArchive;
                        }
                        else
                        {
                            // The strict comparison keeps the first-listed archive when times are
                            // equal. Given archives created at 09:00 and 09:30, the 09:30 one is
                            // used.
                            if (lastSespolArchive.CreationTime < sespolArchive.CreationTime)
                                lastSespolArchive = sespolArchive;
                        }
                    }
                }
                if (lastSespolArchive == null)
                    throw new Exception($"Не найден архив бекапа в пути: {backupDirectory}");

                //Распаковка архива
                Exception extractException = new SevenZip().Extract(backupDirectory, lastSespolArchive.Name, $"{Config.Spolox_Path}\\", ref progressBar);
                if (extractException != null)
                    throw new Exception("Не удалось распаковать файлы из бекапа", extractException);

                //Восстановление базы данных
                Exception restoreDatabaseException = new Database().Restore(databaseDirectory + Config.DatabaseFileBackup_Name, databaseDirectory + Config.DatabaseFile_Name);
                // The database restore follows extraction because the backup database file is
                // among the extracted files.
                if (restoreDatabaseException != null)
                    throw new Exception("Не удалось восстановить бекап базы данных", restoreDatabaseException);

                //Удаление устаревшей резервной копии базы данных
                File.Delete(databaseDirectory + Config.DatabaseFileBackup_Name);
            }
            catch (Exception ex)
            {
                throw new Exception("Не удалось восстановить бекап из архива", ex);
            }
        }
    }
}
