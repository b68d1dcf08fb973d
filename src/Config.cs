using System.Configuration;

namespace Setup.Classes
{
    /// <summary>
    /// Настройки установщика из файла конфигурации программы (App.config)
    /// </summary>
    internal static class Config
    {
        private static readonly KeyValueConfigurationCollection settings =
            ConfigurationManager.OpenExeConfiguration(typeof(Config).Assembly.Location).AppSettings.Settings;

        private static string Get(string name) => settings[name].Value;

        //АРМ "Сполох"
        public static string Spolox_Path => Get(nameof(Spolox_Path));
        public static string Spolox_Name => Get(nameof(Spolox_Name));
        public static string Spolox_GUID => Get(nameof(Spolox_GUID));
        public static string SpoloxArchive_Name => Get(nameof(SpoloxArchive_Name));
        public static string Backup_FolderName => Get(nameof(Backup_FolderName));

        //База данных
        public static string Database_FolderName => Get(nameof(Database_FolderName));
        public static string DatabaseFile_Name => Get(nameof(DatabaseFile_Name));
        public static string DatabaseFileBackup_Name => Get(nameof(DatabaseFileBackup_Name));
        public static string DatabaseUpdateScript_Name => Get(nameof(DatabaseUpdateScript_Name));
        public static string Firebird_User => Get(nameof(Firebird_User));
        public static string Firebird_Password => Get(nameof(Firebird_Password));

        //FTP сервер
        public static string FTP_User => Get(nameof(FTP_User));
        public static string FTP_Password => Get(nameof(FTP_Password));
        public static string FTP_Link => Get(nameof(FTP_Link));
        public static string FTP_FilePath => Get(nameof(FTP_FilePath));
        public static string FTP_DatabasePath => Get(nameof(FTP_DatabasePath));

        //Установщики
        public static string SevenZip_Path => Get(nameof(SevenZip_Path));
        public static string SevenZip_Name_x64 => Get(nameof(SevenZip_Name_x64));
        public static string SevenZip_Name_x32 => Get(nameof(SevenZip_Name_x32));
        public static string Firebird_Name_x64 => Get(nameof(Firebird_Name_x64));
        public static string Firebird_Name_x32 => Get(nameof(Firebird_Name_x32));
        public static string Framework_Name => Get(nameof(Framework_Name));
    }
}
