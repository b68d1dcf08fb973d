/*
 * Fetches the newest Spolox update archive from the FTP server into the install folder. Old local
 * archives matching SpoloxArchive_Name are deleted first. The FTP listing for the same pattern is
 * then scanned for the highest version, and that file is downloaded under its own name. This
 * leaves one matching archive for Command_UnZipSpolox to extract.
 */
using Setup.Classes.Control;
using System;
using System.IO;

namespace Setup.Classes.Commands
{
    /// <summary>
    /// Загрузка обновлений с сервера
    /// </summary>
    internal class Command_DownloadSpolox : CommandModel
    {        
        public override string Name => "Загрузка АРМ \"Сполох\"";

        public override Exception Execute(ref MyProgressBar progressBar)
        {
            // This is the baseline name for the version scan. If the listing is empty or no name
            // is newer, this name itself is requested from the server.
            string spoloxFileName = "Spolox_0_0_0_0.7z";
            try
            {
                //Создаем папку для установки приложения
                Directory.CreateDirectory(Config.Spolox_Path);

                //Удаляем все архивы по пути установки
                FileInfo[] files = new DirectoryInfo(Config.Spolox_Path).GetFiles(Config.SpoloxArchive_Name, SearchOption.TopDirectoryOnly);
                if (files != null && files.Length != 0)
                    foreach (FileInfo file in files)
                        file.Delete();

                //Получаем имя файла обновлений
                string[] spoloxFilesNames = new FTP(Config.FTP_User, Config.FTP_Password).GetFileNames($"{Config.FTP_Link}/{Config.FTP_FilePath}/{Config.SpoloxArchive_Name}");
                foreach (string fileName in spoloxFilesNames)
                {
                    // Keeps a running best: each name that Utils.IsNewVersion, splitting on '_',
                    // judges newer than the current best replaces it.
                    if (Utils.IsNewVersion(spoloxFileName, fileName, '_'))
                    {
                        spoloxFileName = fileName;
                    }
                }

                //Загружаем файл с обновлениями
                Exception downloadSpoloxException = new FTP(Config.FTP_User, Config.FTP_Password).DownloadFile(Config.FTP_Link, $"{Config.FTP_FilePath}/{spoloxFileName}", $"{Config.Spolox_Path}\\{spoloxFileName}", ref progressBar);
                if (downloadSpoloxException != null)
                {
                    throw new Exception("Не удалось загрузить Spolox", downloadSpoloxException);
                }

                return null;
            }
            catch (Exception ex)
            {
                return new Exception("Не удалось загрузить АРМ \"Сполох\"", ex);
            }
        }
    }
}
