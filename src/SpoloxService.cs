using System;
using System.ComponentModel;
using System.Linq;

namespace Setup.Classes
{
    /// <summary>
    /// Служба АРМ "Сполох" в диспетчере служб Windows (sc.exe)
    /// </summary>
    internal static class SpoloxService
    {
        //Коды sc.exe: службы нет, служба не запущена
        private const int ServiceDoesNotExist = 1060;
        private const int ServiceNotActive = 1062;

        /// <summary>
        /// Создание службы на исполняемом файле АРМ и ее запуск
        /// </summary>
        public static Exception Install() =>
            Sc($"create {Config.Spolox_Name} binPath= \"{Config.Spolox_Path}\\{Config.Spolox_Name}.exe\" start= auto") ?? Start();

        public static Exception Start() => Sc($"start {Config.Spolox_Name}");

        public static Exception Stop() => Sc($"stop {Config.Spolox_Name}", ServiceNotActive, ServiceDoesNotExist);

        public static Exception Uninstall() => Sc($"delete {Config.Spolox_Name}", ServiceDoesNotExist);

        //Команда sc.exe; коды ignoredCodes ошибкой не считаются (где код выхода процесса - байт, сравнивается младший байт)
        private static Exception Sc(string args, params int[] ignoredCodes)
        {
            Exception exception = Utils.ProcessStart("sc.exe", args);
            if (exception == null || exception is Win32Exception win32 && ignoredCodes.Any(code => code == win32.NativeErrorCode || (code & 0xFF) == win32.NativeErrorCode))
                return null;
            return new Exception($"Не удалось выполнить sc {args}", exception);
        }
    }
}
