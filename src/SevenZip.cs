using Setup.Classes.Control;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

namespace Setup.Classes
{
    /// <summary>
    /// Архиватор 7-Zip ({Config.SevenZip_Path}\7z.exe)
    /// </summary>
    internal class SevenZip
    {
        /// <summary>
        /// Архивирование path в archivePath\archiveName без файлов и папок, подходящих под шаблоны exceptions на любой глубине
        /// </summary>
        public Exception Create(string path, string archivePath, string archiveName, ref MyProgressBar progressBar, string[] exceptions)
        {
            string excluded = string.Concat(exceptions.Select(pattern => $" \"-xr!{pattern}\""));
            return Run($"a \"{archivePath}\\{archiveName}\" \"{path}\"{excluded}", progressBar);
        }

        /// <summary>
        /// Распаковка архива (имя может быть шаблоном) в outputDir с заменой файлов
        /// </summary>
        public Exception Extract(string archiveDir, string archiveName, string outputDir, ref MyProgressBar progressBar) =>
            Run($"x \"{archiveDir}\\{archiveName}\" \"-o{outputDir.TrimEnd('\\')}\" -y", progressBar);

        /// <summary>
        /// Тихая установка 7-Zip в Config.SevenZip_Path
        /// </summary>
        public Exception Install(string installer) => Utils.ProcessStart(installer, $"/S /D={Config.SevenZip_Path}");

        //Запуск 7z.exe; полоса прогресса следует за процентами, которые он выводит
        private static Exception Run(string args, MyProgressBar progressBar)
        {
            try
            {
                ProcessStartInfo info = new ProcessStartInfo($"{Config.SevenZip_Path}\\7z.exe", $"{args} -bsp1")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                using (Process process = Process.Start(info))
                {
                    char[] buffer = new char[1024];
                    int count;
                    while ((count = process.StandardOutput.Read(buffer, 0, buffer.Length)) > 0)
                        foreach (Match percent in Regex.Matches(new string(buffer, 0, count), @"(\d+)%"))
                            Utils.Progress(progressBar, int.Parse(percent.Groups[1].Value), 100);
                    string errors = process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    if (process.ExitCode != 0)
                        throw new Exception($"7-Zip завершился с кодом {process.ExitCode}: {errors.Trim()}");
                }
                return null;
            }
            catch (Exception ex)
            {
                return new Exception($"Не удалось выполнить 7z {args}", ex);
            }
        }
    }
}
