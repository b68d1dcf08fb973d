/*
 * Updates an installed Spolox in place, with rollback. It kills the program, stops the service,
 * backs up through Command_BackupSpolox, extracts the update, and runs the database script. It
 * then restarts the service and program and refreshes the uninstall registry entry. Each failure
 * undoes the earlier steps: it restores from the backup when files may have changed, then restarts
 * the service and program, and returns the original exception wrapped.
 */
using System;
using System.Diagnostics;

namespace Setup.Classes.Commands
{
    internal class Command_UpdateSpolox : CommandModel
    {        
        public override string Name => "Обновление АРМ \"Сполох\"";
        public override Exception Execute(ref Control.MyProgressBar progressBar)
        {
            try
            {
                //Остановка процесса
                Exception processKillException = SpoloxProgram.ProcessKill();
                if (processKillException != null) 
                    throw processKillException;

                //Остановка службы
                Exception stopException = SpoloxService.Stop();
                if (stopException != null)
                {
                    // The service could not be stopped, so only the killed program is restarted.
                    // The results of the rollback calls are not checked.
                    SpoloxProgram.ProcessStart();
                    throw stopException;
                }

                //Создаем резервную копию
                Exception backupException = new Command_BackupSpolox().Execute(ref progressBar);
                if (backupException != null)
                {
                    SpoloxService.Start();
                    SpoloxProgram.ProcessStart();
                    throw backupException;
                }

                //Распаковываем обновление
                Exception unzipException = new Command_UnZipSpolox().Execute(ref progressBar);
                if (unzipException != null)
                {
                    // Extraction may have overwritten only part of the files.
                    // Command_RestoreSpolox picks the newest archive, which is the backup just
                    // made.
                    new Command_RestoreSpolox().Execute(ref progressBar);
                    SpoloxService.Start();
                    SpoloxProgram.ProcessStart();
                    throw unzipException;
                }

                //Обновляем базу данных
                Exception updateDatabaseExecption = new Command_UpdateDatabase().Execute(ref progressBar);
                // The same rollback applies after the database script, and the restore also
                // rebuilds the live database from the backed-up copy.
                if (updateDatabaseExecption != null)
                {
                    new Command_RestoreSpolox().Execute(ref progressBar);
                    SpoloxService.Start();
                    SpoloxProgram.ProcessStart();
                    throw updateDatabaseExecption;
                }

                //Запускаем службу
                Exception startException = SpoloxService.Start();
                if (startException != null)
                {
                    // The restore runs while the service is still stopped, and then the start is
                    // tried again on the restored files.
                    new Command_RestoreSpolox().Execute(ref progressBar);
                    SpoloxService.Start();
                    SpoloxProgram.ProcessStart();
                    throw startException;
                }

                //Запускаем процесс
                Exception processStartException = SpoloxProgram.ProcessStart();
                if (processStartException != null)
                {
                    // The service started above is stopped again before restoring, so the restored
                    // files are not in use.
                    SpoloxService.Stop();
                    new Command_RestoreSpolox().Execute(ref progressBar);
                    SpoloxService.Start();
                    SpoloxProgram.ProcessStart();
                    throw processStartException;
                }

                //Добавляем в реестр Панели управления
                FileVersionInfo version = FileVersionInfo.GetVersionInfo($"{Config.Spolox_Path}\\{Config.Spolox_Name}.exe");
                // The registry entry is rewritten so the Control Panel shows the version and
                // publisher of the newly extracted executable.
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
                return new Exception("Не удалось обновить Сполох", ex);
            }
        }
    }
}
