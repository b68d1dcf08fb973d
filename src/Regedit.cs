using Microsoft.Win32;

namespace Setup.Classes
{
    /// <summary>
    /// Записи реестра Windows (HKLM)
    /// </summary>
    internal static class Regedit
    {
        private const string UninstallKey = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall";

        /// <summary>
        /// Запись программы в списке установленных программ Панели управления
        /// </summary>
        public static void Uninstall_Create(string guid, string appName, string mainExe, string version, string publisher, string uninstallString)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey($"{UninstallKey}\\{guid}"))
            {
                key.SetValue("DisplayName", appName);
                key.SetValue("DisplayIcon", mainExe);
                key.SetValue("DisplayVersion", version);
                key.SetValue("Publisher", publisher);
                key.SetValue("UninstallString", uninstallString);
            }
        }

        public static void Uninstall_Remove(string guid) => Registry.LocalMachine.DeleteSubKeyTree($"{UninstallKey}\\{guid}", false);

        /// <summary>
        /// Папка установленного Firebird или пустая строка
        /// </summary>
        public static string GetFirebirdPath()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Firebird Project\\Firebird Server\\Instances"))
                return key?.GetValue("DefaultInstance") as string ?? "";
        }

        /// <summary>
        /// Установлен ли .NET Framework 4.8 (Release не меньше 528040)
        /// </summary>
        public static bool Check_NetFramework()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full"))
                return key?.GetValue("Release") is int release && release >= 528040;
        }
    }
}
