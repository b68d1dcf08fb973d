/*
 * Installs .NET Framework 4.8 unless Regedit.Check_NetFramework reports it present. It downloads
 * Framework_Name from the FTP root into the install folder, runs it with /norestart /passive, and
 * deletes the installer. Returns null when the framework is present or installed, otherwise a
 * wrapped exception.
 */
using Setup.Classes.Control;
using System;
using System.IO;

namespace Setup.Classes.Commands
{
    /// <summary>
    /// Установка Microsoft.NET Framework 4.8 
    /// </summary>
    internal class Command_InstallNetFramework : CommandModel
    {
        public override string Name => "Установка .NET Framework 4.8";

        public override Exception Execute(ref MyProgressBar progressBar)
        {
            //проверяем установлен ли Фреймворк
            if (Regedit.Check_NetFramework())
                return null;

            // The registry check sits outside the try, so an exception it raises propagates to the
            // caller instead of being wrapped into the returned value.
            try
            {
                //загружаем Фреймворк
                Exception downloadFileException = new FTP(Config.FTP_User, Config.FTP_Password).DownloadFile(Config.FTP_Link, Config.Framework_Name, $"{Config.Spolox_Path}\\{Config.Framework_Name}", ref progressBar);
                if (downloadFileException != null)
                {
                    throw new Exception("Не удалось загрузить NET Framework", downloadFileException);
                }

                //устанавливаем Фреймворк
                Exception installException = Utils.ProcessStart($"{Config.Spolox_Path}\\{Config.Framework_Name}", "/norestart /passive");

                // /norestart keeps the installer from rebooting the machine. The installer file is
                // removed only when the run reports no error.
                if (installException != null)
                {
                    throw new Exception("Не удалось установить NET Framework", installException);
                }

                //удаляем установочный файл
                File.Delete($"{Config.Spolox_Path}\\{Config.Framework_Name}");

                return null;
            }
            catch (Exception ex)
            {
                return new Exception("Не удалось установить .NET Framework", ex);
            }
        }
    }
}
