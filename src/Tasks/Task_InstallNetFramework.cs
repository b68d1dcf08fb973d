/*
 * Installs .NET Framework unless Regedit.Check_NetFramework reports it present, in two reported
 * steps. It downloads Framework_Name into the install folder, runs it with /norestart /passive,
 * and afterwards deletes the installer. Failures are thrown wrapped.
 */
using Setup.Classes.Control;
using System;

namespace Setup.Classes.Tasks
{
    internal class Task_InstallNetFramework : TaskModel
    {
        public override string Name => "Установка .NET Framework";

        public Task_InstallNetFramework(ref MyProgressBar progressBar) : base(ref progressBar) { }

		/// <summary>
		/// The presence check comes before the try, so an exception from it propagates unwrapped
		/// and no progress is reported.
		/// </summary>
		internal override void Execute()
		{
			//проверяем установлен ли Фреймворк
			if (Regedit.Check_NetFramework())
				return;

			try
			{
				//загружаем Фреймворк
				ProgressDescription("Загружаем NET Framework");
				ProgressValue(1, 2);
				Exception downloadFileException = new FTP(Config.FTP_User, Config.FTP_Password).DownloadFile(Config.FTP_Link, Config.Framework_Name, $"{Config.Spolox_Path}\\{Config.Framework_Name}", ref progressBar);
				if (downloadFileException != null)
				{
					throw new Exception("Не удалось загрузить NET Framework", downloadFileException);
				}

				//устанавливаем Фреймворк
				ProgressDescription("Устанавливаем NET Framework");
				ProgressValue(2, 2);

				// The installer file is removed only when the run returns no exception.
				Exception installException = Utils.ProcessStart($"{Config.Spolox_Path}\\{Config.Framework_Name}", "/norestart /passive");

				if (installException != null)
				{
					throw new Exception("Не удалось установить NET Framework", installException);
				}

				//удаляем установочный файл
				System.IO.File.Delete($"{Config.Spolox_Path}\\{Config.Framework_Name}");
			}
			catch (Exception ex)
			{
				throw new Exception("Не удалось установить .NET Framework", ex);
			}
		}
	}
}
