using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using FirebirdSql.Data.Services;
using System;
using System.IO;

namespace Setup.Classes
{
    /// <summary>
    /// База данных Firebird на сервере этого компьютера
    /// </summary>
    internal class Database
    {
        //Сервер получает пути с разделителями своей системы
        private static string ServerPath(string path) => path.Replace('\\', Path.DirectorySeparatorChar);

        internal static string ConnectionString(string database) => new FbConnectionStringBuilder
        {
            DataSource = "localhost",
            Database = ServerPath(database),
            UserID = Config.Firebird_User,
            Password = Config.Firebird_Password,
            Pooling = false
        }.ToString();

        /// <summary>
        /// Резервная копия базы данных в backupFile
        /// </summary>
        public Exception Backup(string database, string backupFile)
        {
            try
            {
                FbBackup backup = new FbBackup(ConnectionString(database)) { Verbose = true };
                backup.BackupFiles.Add(new FbBackupFile(ServerPath(backupFile)));
                backup.Execute();
                return null;
            }
            catch (Exception ex)
            {
                return new Exception($"Не удалось создать резервную копию {database}", ex);
            }
        }

        /// <summary>
        /// Восстановление базы данных из backupFile с заменой существующего файла
        /// </summary>
        public Exception Restore(string backupFile, string database)
        {
            try
            {
                FbRestore restore = new FbRestore(ConnectionString(database)) { Verbose = true, Options = FbRestoreFlags.Replace };
                restore.BackupFiles.Add(new FbBackupFile(ServerPath(backupFile)));
                restore.Execute();
                return null;
            }
            catch (Exception ex)
            {
                return new Exception($"Не удалось восстановить {database} из {backupFile}", ex);
            }
        }

        /// <summary>
        /// Выполнение команд SQL скрипта из файла sqlFile
        /// </summary>
        public Exception SQLExecuteScript(string database, string sqlFile)
        {
            try
            {
                FbScript script = new FbScript(File.ReadAllText(sqlFile));
                script.Parse();
                using (FbConnection connection = new FbConnection(ConnectionString(database)))
                {
                    FbBatchExecution batch = new FbBatchExecution(connection);
                    batch.AppendSqlStatements(script);
                    batch.Execute();
                }
                return null;
            }
            catch (Exception ex)
            {
                return new Exception($"Не удалось выполнить скрипт {sqlFile}", ex);
            }
        }
    }
}
