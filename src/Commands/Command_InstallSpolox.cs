/*
 * Registers Spolox after its files are in place. It installs the service, starts the program, then
 * writes an uninstall entry for the Control Panel. Version and publisher come from the main
 * executable's file version info, and the uninstall command runs Setup.exe from the install folder
 * with --delete.
 */
using Setup.Classes.Control;
using System;
using System.Diagnostics;

namespace Setup.Classes.Commands
{
    /// <summary>
    /// Установка приложения на устройство
    /// 1. Установка службы
    /// 2. Запуск процесса
    /// 3. Добавление в реестр Панели управления
    /// </summary>
    internal class Command_InstallSpolox : CommandModel
    {
        public override string Name => "Установка АРМ \"Сполох\"";

        public override Exception Execute(ref MyProgressBar progressBar)
        {
            try
            {
                //Установка службы
                Exception installException = SpoloxService.Install();
                if (installException != null)
                    throw installException;

                //Запуск процесса
                Exception processStartException = SpoloxProgram.ProcessStart();
                // The program is started after the service is installed; if the start fails, the
                // installed service stays in place.
                if (processStartException != null)
                    throw processStartException;

                //Добавляем в реестр Панели управления
                FileVersionInfo version = FileVersionInfo.GetVersionInfo($"{Config.Spolox_Path}\\{Config.Spolox_Name}.exe");
                // GetVersionInfo throws FileNotFoundException when the executable is missing, and
                // the catch below wraps it like any other step failure.
                Regedit.Uninstall_Create(
                        guid: Config.Spolox_GUID,
                        appName: Config.Spolox_Name,
                        mainExe: $"{Config.Spolox_Path}\\{Config.Spolox_Name}.exe",
                        version: version.FileVersion,
                        publisher: version.CompanyName,
                        uninstallString: $"{Config.Spolox_Path}\\Setup.exe --delete"
                    );

                return null;
            }
            catch (Exception ex)
            {
                return new Exception("Не удалось установить Сполох", ex);
            }
        }
    }
}
