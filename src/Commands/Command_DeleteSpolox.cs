/*
 * Removes the Spolox installation. It stops and uninstalls the service, kills the program process,
 * deletes the install folder through cmd rmdir, then removes the uninstall registry entry. Each
 * failing step stops the chain and is returned wrapped.
 */
using Setup.Classes.Control;
using System;

namespace Setup.Classes.Commands
{
    /// <summary>
    /// Команда удаления службы из системы
    /// </summary>
    internal class Command_DeleteSpolox : CommandModel
    {
        public override string Name => "Удаление АРМ \"Сполох\"";

        public override Exception Execute(ref MyProgressBar progressBar)
        {
            try
            {
                //Останавливаем и удаляем службу
                Exception stopException = SpoloxService.Stop();
                if (stopException != null) 
                    throw stopException;
                Exception uninstallException = SpoloxService.Uninstall();
                if (uninstallException != null)
                    throw uninstallException;

                //Остановка процесса
                Exception processKillException = SpoloxProgram.ProcessKill();
                // The folder deletion runs only after the service and process are ended. The
                // result of the delete is not checked, so the registry cleanup runs either way.
                if (processKillException != null)
                    throw processKillException;

                //Удаляем все файлы
                Utils.ProcessStart("cmd.exe", $"/C rmdir /s /q \"{Config.Spolox_Path}\"");

                //Очищаем реестр
                Regedit.Uninstall_Remove(Config.Spolox_GUID); //удаляем из реестра информацию об установке
            }
            catch (Exception ex)
            {
                return new Exception("Не удалось удалить АРМ \"Сполох\"", ex);
            }
            return null;
        }
    }
}
