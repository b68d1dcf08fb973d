/*
 * Runs the update SQL script in the install folder against the live database file, turning a
 * returned error into a thrown one.
 */
using System;

namespace Setup.Classes.Tasks
{
    internal class Task_UpdateDatabase : TaskModel
    {
        public override string Name => "Обновление базы данных";

        internal override void Execute()
        {
            string db = $"{Config.Spolox_Path}\\{Config.Database_FolderName}\\{Config.DatabaseFile_Name}";
            string sql = $"{Config.Spolox_Path}\\{Config.DatabaseUpdateScript_Name}";

            try
            {
                Exception exception = new Database().SQLExecuteScript(db, sql);
                // The returned exception is thrown here so the catch adds the outer message, which
                // leaves it wrapped twice.
                if (exception != null) throw new Exception("Получено исключение", exception);
            }
            catch (Exception ex)
            {
                throw new Exception("Не удалось обновить базу данных", ex);
            }
        }
    }
}
