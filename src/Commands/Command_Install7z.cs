/*
 * Installs 7-Zip when 7z.exe is absent from SevenZip_Path. It downloads the x64 or x32 installer,
 * chosen by Utils.IsWin64, into that folder, runs it through SevenZip.Install, then deletes it.
 * Returns null on success or when 7-Zip is already installed.
 */
using Setup.Classes.Control;
using System;
using System.IO;

namespace Setup.Classes.Commands
{
    internal class Command_Install7z : CommandModel
    {        
        public override string Name => "Установка 7-Zip";

        public override Exception Execute(ref MyProgressBar progressBar)
        {
            //Если архиватор уже установлен
            if (File.Exists($"{Config.SevenZip_Path}\\7z.exe"))
                return null;

            // The existence check above needs no try; every step from here on is wrapped into one
            // returned exception.
            try
            {
                //Создаем директорию для установки
                Directory.CreateDirectory(Config.SevenZip_Path);

                //Загружаем установочный файл
                string fileName = (Utils.IsWin64()) ? Config.SevenZip_Name_x64 : Config.SevenZip_Name_x32;
                Exception downloadFileException = new FTP(Config.FTP_User, Config.FTP_Password).DownloadFile(Config.FTP_Link, fileName, $"{Config.SevenZip_Path}\\{fileName}", ref progressBar);
                if (downloadFileException != null) 
                    throw new Exception("Не удалось загрузить 7z", downloadFileException);
                //Устанавливаем 7z
                Exception installException = new SevenZip().Install($"{Config.SevenZip_Path}\\{fileName}");
                // Deleting the installer comes last, so after any failed step the downloaded
                // installer stays in SevenZip_Path.
                if (installException != null)
                    throw new Exception("Не удалось установить 7z", installException);

                //Удаляем установочный файл
                File.Delete($"{Config.SevenZip_Path}\\{fileName}");

                return null;
            }
            catch (Exception ex)
            {
                return new Exception("Не удалось установить архиватор 7-Zip", ex);
            }
        }
    }
}
