/*
 * Uninstalls Spolox as a TaskModel step with progress reporting. It stops and removes the service,
 * kills the program, deletes the install folder through cmd rmdir, and removes the uninstall
 * registry entry. Before each step it sets a description and reports step n of 5 through the base
 * class. Failures are thrown wrapped rather than returned.
 */
using Setup.Classes.Control;
using System;

namespace Setup.Classes.Tasks
{
    internal class Task_DeleteSpolox : TaskModel
    {
        public override string Name => "Удаление АРМ \"Сполох\"";

        /// <summary>
        /// The progress bar is passed by reference to the base class, which the steps below report
        /// through.
        /// </summary>
        public Task_DeleteSpolox(ref MyProgressBar progressBar) : base(ref progressBar) { }

        internal override void Execute()
        {
            try
            {
                //Останавливаем службу
                ProgressDescription("Останавливаем службу");
                ProgressValue(1, 5);
                Exception stopException = SpoloxService.Stop();
                if (stopException != null)
                    throw stopException;

                //Удаляем службу
                ProgressDescription("Удаляем службу");
                ProgressValue(2, 5);
                Exception uninstallException = SpoloxService.Uninstall();
                if (uninstallException != null)
                    throw uninstallException;

                //Остановка процесса
                ProgressDescription("Останавливаем АРМ \"Сполох\"");
                ProgressValue(3, 5);
                Exception processKillException = SpoloxProgram.ProcessKill();
                if (processKillException != null)
                    throw processKillException;

                //Удаляем все файлы
                ProgressDescription("Удаляем все файлы");
                ProgressValue(4, 5);
                // The folder is deleted only once the service and program are ended. The rmdir
                // result is not checked, so the registry removal follows either way.
                Utils.ProcessStart("cmd.exe", $"/C rmdir /s /q \"{Config.Spolox_Path}\"");

                //Удаляем запись из реестра
                ProgressDescription("Удаляем данные из реестра");
                ProgressValue(5, 5);
                Regedit.Uninstall_Remove(Config.Spolox_GUID);
            }
            catch (Exception ex)
            {
                throw new Exception("Не удалось удалить АРМ \"Сполох\"", ex);
            }
        }
    }
}
