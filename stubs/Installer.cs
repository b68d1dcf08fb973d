// Заглушка установщиков Windows для запуска Setup под Mono: одна программа, выложенная на FTP сервер
// под именами установщиков .NET Framework 4.8, Firebird и 7-Zip из App.config, и заглушка 7z.exe.
//   "/norestart /passive" (.NET Framework): записывает в реестр Release 528040, как установщик .NET 4.8;
//   "/SILENT" (Firebird): записывает в реестр папку Firebird; сам сервер - пакет Debian, его запускает stubs/setup.sh;
//   "/S /D=папка" (7-Zip): кладет в папку себя под именем 7z.exe;
//   под именем 7z.exe: передает свои аргументы, заменив "\" на "/", программе 7zz из Debian и возвращает ее код.
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

static class Installer
{
    static int Main(string[] args)
    {
        string self = typeof(Installer).Assembly.Location;
        string line = string.Join(" ", args);
        if (Path.GetFileName(self) == "7z.exe")
        {
            string arguments = string.Join(" ", args.Select(arg => "\"" + arg.Replace('\\', '/') + "\""));
            using (Process process = Process.Start(new ProcessStartInfo("7zz", arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }
        if (line == "/norestart /passive")
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
                key.SetValue("Release", 528040);
        else if (line == "/SILENT")
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Firebird Project\Firebird Server\Instances"))
                key.SetValue("DefaultInstance", "/usr/lib/x86_64-linux-gnu/firebird/3.0/");
        else if (line.StartsWith("/S /D="))
        {
            string folder = line.Substring(6).Replace('\\', '/');
            Directory.CreateDirectory(folder);
            File.Copy(self, Path.Combine(folder, "7z.exe"), true);
        }
        else
        {
            Console.Error.WriteLine("Неизвестные ключи установщика: " + line);
            return 1;
        }
        return 0;
    }
}
