/*
 * Installs 7-Zip when 7z.exe is missing from SevenZip_Path, in two reported steps. It downloads
 * the x64 or x32 installer chosen by Utils.IsWin64, then runs it through SevenZip.Install, and
 * afterwards deletes the installer. Failures are thrown wrapped; an existing install returns
 * without touching the progress bar.
 */
using Setup.Classes.Control;
using System;

namespace Setup.Classes.Tasks
{
    internal class Task_Install7z : TaskModel
    {
        public override string Name => "Установка 7-Zip";

        public Task_Install7z(ref MyProgressBar progressBar ) : base(ref progressBar) { }

        internal override void Execute()
        {
            if (System.IO.File.Exists($"{Config.SevenZip_Path}\\7z.exe"))
                return;

            try
            {
                //Создаем директорию для установки
                System.IO.Directory.CreateDirectory(Config.SevenZip_Path);

                //Загружаем установочный файл
                string fileName = (Utils.IsWin64()) ? Config.SevenZip_Name_x64 : Config.SevenZip_Name_x32;
                ProgressDescription("Загружаем 7-Zip");
                // Progress shows step 1 of 2 before the download starts, and the download also
                // receives the bar by reference.
                ProgressValue(1, 2);
                Exception downloadFileException = new FTP(Config.FTP_User, Config.FTP_Password).DownloadFile(Config.FTP_Link, fileName, $"{Config.SevenZip_Path}\\{fileName}", ref progressBar);
                if (downloadFileException != null) 
                    throw new Exception("Не удалось загрузить 7z", downloadFileException);
                //Устанавливаем 7z
                ProgressDescription("Устанавливаем 7-Zip");
                ProgressValue(2, 2);
                // The install runs only after a successful download. Deleting the installer comes
                // last, so a failed step leaves the file in SevenZip_Path.
                Exception installException = new SevenZip().Install($"{Config.SevenZip_Path}\\{fileName}");
                if (installException != null)
                    throw new Exception("Не удалось установить 7z", installException);

                //Удаляем установочный файл
                System.IO.File.Delete($"{Config.SevenZip_Path}\\{fileName}");
            }
            catch (Exception ex)
            {
                throw new Exception("Не удалось установить архиватор 7-Zip", ex);
            }
        }
    }
}
