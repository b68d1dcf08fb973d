/*
 * Downloads the newest Spolox update archive from FTP into the install folder in three reported
 * steps. It deletes local archives matching SpoloxArchive_Name, scans the FTP listing for the
 * highest version, and downloads that file under its own name. This leaves one matching archive
 * for the extraction task.
 */
using Setup.Classes.Control;
using System;
using System.IO;

namespace Setup.Classes.Tasks
{
    internal class Task_DownloadSpolox : TaskModel
    {
        public override string Name => "Загрузка АРМ \"Сполох\"";

        public Task_DownloadSpolox(ref MyProgressBar progressBar) : base(ref progressBar) { }

        internal override void Execute()
        {
            // This is the baseline for the scan; with an empty listing or no newer name, this
            // exact name is requested.
            string spoloxFileName = "Spolox_0_0_0_0.7z";
            try
            {
                //Создаем папку для установки приложения
                System.IO.Directory.CreateDirectory(Config.Spolox_Path);

                //Удаляем все архивы по пути установки
                ProgressDescription("Удаляем все архивы обновлений АРМ \"Сполох\"");
                ProgressValue(1, 3);
                FileInfo[] files = new DirectoryInfo(Config.Spolox_Path).GetFiles(Config.SpoloxArchive_Name, SearchOption.TopDirectoryOnly);
                // GetFiles treats SpoloxArchive_Name as a search pattern, so every top-level match
                // is deleted and subfolders are left untouched.
                if (files != null && files.Length != 0)
                    foreach (FileInfo file in files)
                        file.Delete();

                //Получаем имя файла обновлений
                ProgressDescription("Ищем последнюю версию обновления АРМ \"Сполох\"");
                ProgressValue(2, 3);
                string[] spoloxFilesNames = new FTP(Config.FTP_User, Config.FTP_Password).GetFileNames($"{Config.FTP_Link}/{Config.FTP_FilePath}/{Config.SpoloxArchive_Name}");
                foreach (string fileName in spoloxFilesNames)
                {
                    // Utils.IsNewVersion compares the running best with each name, splitting on
                    // '_', and a newer name replaces the best.
                    if (Utils.IsNewVersion(spoloxFileName, fileName, '_'))
                    {
                        spoloxFileName = fileName;
                    }
                }

                //Загружаем файл с обновлениями
                ProgressDescription("Загружаем последнюю версию обновления АРМ \"Сполох\"");
                ProgressValue(3, 3);
                // Here the FTP directory URL and the bare file name are passed separately, and the
                // local file keeps the same name.
                Exception downloadSpoloxException = new FTP(Config.FTP_User, Config.FTP_Password).DownloadFile($"{Config.FTP_Link}/{Config.FTP_FilePath}", spoloxFileName, $"{Config.Spolox_Path}\\{spoloxFileName}", ref progressBar);
                if (downloadSpoloxException != null)
                {
                    throw new Exception("Не удалось загрузить Spolox", downloadSpoloxException);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Не удалось загрузить АРМ \"Сполох\"", ex);
            }
        }
    }
}
