/*
 * Installs Firebird when Regedit.GetFirebirdPath returns null or empty, in two reported steps. It
 * downloads the x64 or x32 installer into the install folder, runs it with /SILENT, and then
 * deletes the installer. Failures are thrown wrapped.
 */
using Setup.Classes.Control;
using System;

namespace Setup.Classes.Tasks
{
    internal class Task_InstallFirebird : TaskModel
    {
        public override string Name => "Установка Firebird";
        public Task_InstallFirebird(ref MyProgressBar progressBar) : base(ref progressBar) { }

        internal override void Execute()
        {
            // The registry lookup is outside the try, so anything it throws reaches the caller
            // without the Firebird wrapper.
            string firebirdPath = Regedit.GetFirebirdPath();
            // Any non-empty path counts as installed; the folder it names is not checked.
            if (!String.IsNullOrEmpty(firebirdPath))
                return;

            try
            {
                //Загружаем Firebird
                string fileName = (Utils.IsWin64()) ? Config.Firebird_Name_x64 : Config.Firebird_Name_x32;
                ProgressDescription("Загружаем Firebird");
                ProgressValue(1, 2);
                Exception downloadFileException = new FTP(Config.FTP_User, Config.FTP_Password).DownloadFile(Config.FTP_Link, fileName, $"{Config.Spolox_Path}\\{fileName}", ref progressBar);
                if (downloadFileException != null)
                {
                    throw new Exception("Не удалось загрузить Firebird", downloadFileException);
                }

                //Тихая установка Firebird
                ProgressDescription("Устанавливаем Firebird");
                ProgressValue(2, 2);
                // Utils.ProcessStart returns its error instead of throwing, and only a null result
                // lets the installer be deleted.
                Exception installException = Utils.ProcessStart($"{Config.Spolox_Path}\\{fileName}", "/SILENT");
                if (installException != null)
                {
                    throw new Exception("Не удалось установить Firebird", installException);
                }

                //Удаляем установочный файл
                System.IO.File.Delete($"{Config.Spolox_Path}\\{fileName}");
            }
            catch (Exception ex)
            {
                throw new Exception("Не удалось установить Firebird", ex);
            }
        }
    }
}
