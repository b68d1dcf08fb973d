/*
 * Prepares the stand and reads its state back for the job tests. Clean brings the machine to a
 * state with no program, Install is Clean followed by a default run, and Publish moves an update
 * archive from Next into the FTP folder. The reader methods return the executable's version, a
 * registry value, a scalar from the Firebird database and the text a command prints. Every test
 * changes the same folder, service and registry key, so the assembly attribute turns off parallel
 * test runs.
 */
using FirebirdSql.Data.FirebirdClient;
using Microsoft.Win32;
using Setup.Classes;
using Setup.Classes.Control;
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Setup.Tests
{
    /// <summary>
    /// Стенд stubs/setup.sh: FTP сервер, Firebird и заглушки, которые запускает .ci/run
    /// </summary>
    internal static class Stand
    {
        //Архивы для обновления, которые stubs/setup.sh не выкладывает на FTP сервер
        public const string Next = "/srv/spolox/next";
        public const string FtpRoot = "/srv/spolox/ftp";

        /// <summary>
        /// The FTP server's root joined with the folder that Config.FTP_FilePath names, where the
        /// job looks for archives.
        /// </summary>
        public static string FtpArchives => $"{FtpRoot}/{Config.FTP_FilePath}";

        public static string Exe => $"{Config.Spolox_Path}\\{Config.Spolox_Name}.exe";
        public static string DatabaseFile => $"{Config.Spolox_Path}\\{Config.Database_FolderName}\\{Config.DatabaseFile_Name}";
        /// <summary>
        /// The key sits under HKLM and is named by the program GUID; Uninstall reads its values.
        /// </summary>
        public static string UninstallKey => $"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{Config.Spolox_GUID}";

        /// <summary>
        /// Шаги задания так, как их соединяет Program
        /// </summary>
        public static void Run(params string[] args)
        {
            // Steps run one at a time in the order returned. An exception from Execute ends the
            // loop and reaches the caller, which FailedUpdateScript_RestoresBackup relies on.
            foreach (var step in Program.Steps(args, new MyProgressBar()))
                step.Execute();
        }

        /// <summary>
        /// Компьютер без АРМ: нет папки, службы, записи в реестре и архивов обновления на FTP сервере
        /// </summary>
        public static void Clean()
        {
            // Stop comes before Uninstall. Neither return value is checked, so a missing service
            // does not stop Clean.
            SpoloxService.Stop();
            SpoloxService.Uninstall();
            Regedit.Uninstall_Remove(Config.Spolox_GUID);
            if (Directory.Exists(Config.Spolox_Path))
                Directory.Delete(Config.Spolox_Path, true);
            // Only archives that also exist in Next are removed from the FTP folder, so the ones
            // stubs/setup.sh put there stay. File.Delete does not throw for an archive that was
            // never published.
            foreach (string archive in Directory.GetFiles(Next))
                File.Delete(Path.Combine(FtpArchives, Path.GetFileName(archive)));
        }

        public static void Install()
        {
            Clean();
            Run();
        }

        /// <summary>
        /// File.Copy without overwrite throws if the archive is already there; Install's Clean
        /// removes it first.
        /// </summary>
        public static void Publish(string archive) => File.Copy(Path.Combine(Next, archive), Path.Combine(FtpArchives, archive));

        public static string Version() => FileVersionInfo.GetVersionInfo(Exe).FileVersion;

        public static object Uninstall(string name)
        {
            // OpenSubKey returns null for a missing key, so this also yields null after a delete,
            // not only for a missing value.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(UninstallKey))
                return key?.GetValue(name);
        }

        public static int Count(string database, string sql)
        {
            using (FbConnection connection = new FbConnection(Database.ConnectionString(database)))
            {
                connection.Open();
                // The count may come back as a 64-bit integer, and Convert.ToInt32 turns it into
                // int.
                return Convert.ToInt32(new FbCommand(sql, connection).ExecuteScalar());
            }
        }

        //Состояние службы по выводу sc.exe query
        public static string Service() => Output("sc.exe", $"query {Config.Spolox_Name}");

        public static string Output(string file, string args)
        {
            // Only standard output is redirected, and ReadToEnd returns once the command closes
            // it.
            using (Process process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true }))
                return process.StandardOutput.ReadToEnd();
        }
    }
}
