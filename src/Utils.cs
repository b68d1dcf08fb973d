using Setup.Classes.Control;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Setup.Classes
{
    internal static class Utils
    {
        /// <summary>
        /// Проверка, что версия в имени файла candidate (Spolox_1_10_0_0.7z) выше версии в имени current
        /// </summary>
        public static bool IsNewVersion(string current, string candidate, char separator)
        {
            int[] currentVersion = Version(current, separator);
            int[] candidateVersion = Version(candidate, separator);
            if (candidateVersion.Length == 0)
                return false;
            for (int i = 0; i < Math.Max(currentVersion.Length, candidateVersion.Length); i++)
            {
                int currentNumber = i < currentVersion.Length ? currentVersion[i] : 0;
                int candidateNumber = i < candidateVersion.Length ? candidateVersion[i] : 0;
                if (currentNumber != candidateNumber)
                    return candidateNumber > currentNumber;
            }
            return false;
        }

        //Числа из имени файла без расширения
        private static int[] Version(string fileName, char separator) =>
            Path.GetFileNameWithoutExtension(fileName).Split(separator)
                .Where(part => part.Length > 0 && part.All(char.IsDigit)).Select(int.Parse).ToArray();

        /// <summary>
        /// Запуск процесса с ожиданием завершения; исключение, если он не запустился или вернул не 0
        /// </summary>
        public static Exception ProcessStart(string file, string args)
        {
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }))
                {
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                        return new Win32Exception(process.ExitCode, $"{file} {args} завершился с кодом {process.ExitCode}");
                }
                return null;
            }
            catch (Exception ex)
            {
                return new Exception($"Не удалось запустить {file}", ex);
            }
        }

        public static bool IsWin64() => Environment.Is64BitOperatingSystem;

        /// <summary>
        /// Изменение элемента окна в его потоке
        /// </summary>
        public static void Invoke(System.Windows.Forms.Control control, Action action)
        {
            if (control == null)
                return;
            if (control.InvokeRequired)
                control.Invoke(action);
            else
                action();
        }

        public static void Progress(MyProgressBar progressBar, int value, int maximum) => Invoke(progressBar, () =>
        {
            progressBar.Maximum = maximum;
            progressBar.Value = value;
        });
    }
}
