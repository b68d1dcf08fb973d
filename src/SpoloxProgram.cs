using System;
using System.Diagnostics;

namespace Setup.Classes
{
    /// <summary>
    /// Процесс АРМ "Сполох"
    /// </summary>
    internal static class SpoloxProgram
    {
        public static Exception ProcessStart()
        {
            try
            {
                Process.Start(new ProcessStartInfo($"{Config.Spolox_Path}\\{Config.Spolox_Name}.exe")
                {
                    UseShellExecute = false,
                    WorkingDirectory = Config.Spolox_Path
                }).Dispose();
                return null;
            }
            catch (Exception ex)
            {
                return new Exception("Не удалось запустить АРМ \"Сполох\"", ex);
            }
        }

        /// <summary>
        /// Завершение всех запущенных процессов АРМ
        /// </summary>
        public static Exception ProcessKill()
        {
            try
            {
                foreach (Process process in Process.GetProcessesByName(Config.Spolox_Name))
                    using (process)
                    {
                        process.Kill();
                        process.WaitForExit();
                    }
                return null;
            }
            catch (Exception ex)
            {
                return new Exception("Не удалось остановить АРМ \"Сполох\"", ex);
            }
        }
    }
}
