/*
 * Runs the update SQL script from the install folder against the live database file. It returns
 * the result of Database.SQLExecuteScript unwrapped; null means success.
 */
using System;

namespace Setup.Classes.Commands
{
    internal class Command_UpdateDatabase : CommandModel
    {
        public override string Name => "Обновление базы данных";

        public override Exception Execute(ref Control.MyProgressBar progressBar)
        {
            string db = $"{Config.Spolox_Path}\\{Config.Database_FolderName}\\{Config.DatabaseFile_Name}";
            string sql = $"{Config.Spolox_Path}\\{Config.DatabaseUpdateScript_Name}";
            return new Database().SQLExecuteScript(db, sql);
        }
    }
}
