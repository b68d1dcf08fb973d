/*
 * Installs Firebird only when Regedit.GetFirebirdPath returns null or empty. It downloads the x64
 * or x32 installer into the install folder, runs it with /SILENT, and deletes it. An existing
 * Firebird or a successful install returns null; any failure comes back wrapped.
 */
using Setup.Classes.Control;
using System;
using System.IO;

namespace Setup.Classes.Commands
{
    internal class Command_InstallFirebird : CommandModel
    {
        public override string Name => "Установка Firebird";

        public override Exception Execute(ref MyProgressBar progressBar)
        {
            try
            {
                //Проверяем установлен ли Firebird
                string firebirdPath = Regedit.GetFirebirdPath();
                // Any non-empty path from the registry counts as installed, whether or not the
                // folder it names still exists.
                if (String.IsNullOrEmpty(firebirdPath))
                {
                    //Загружаем Firebird
                    string fileName = (Utils.IsWin64()) ? Config.Firebird_Name_x64 : Config.Firebird_Name_x32;
                    Exception downloadFileException = new FTP(Config.FTP_User, Config.FTP_Password).DownloadFile(Config.FTP_Link, fileName, $"{Config.Spolox_Path}\\{fileName}", ref progressBar);
                    if (downloadFileException != null)
                    {
                        throw new Exception("Не удалось загрузить Firebird", downloadFileException);
                    }

                    //Тихая установка Firebird
                    Exception installException = Utils.ProcessStart($"{Config.Spolox_Path}\\{fileName}", "/SILENT");
                    // Utils.ProcessStart reports errors as a returned exception, and the installer
                    // file is deleted only when it returns none.
                    if (installException != null)
                    {
                        throw new Exception("Не удалось установить Firebird", installException);
                    }

                    //Удаляем установочный файл
                    File.Delete($"{Config.Spolox_Path}\\{fileName}");
                }

                return null;
            }
            catch (Exception ex)
            {
                return new Exception("Не удалось установить Firebird", ex);
            }
        }
    }
}
