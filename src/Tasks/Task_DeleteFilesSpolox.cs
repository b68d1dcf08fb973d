using System;
using System.Linq;

namespace Setup.Classes.Tasks
{
    /// <summary>
    /// Empties the install folder but keeps backups, archives and the setup program. Items that
    /// cannot be deleted make the task fail.
    /// </summary>
    internal class Task_DeleteFilesSpolox : TaskModel
    {
        public override string Name => "Удаление файлов";

        internal override void Execute()
        {
            try
            {
                // False means at least one file or folder could not be removed.
                if (!DeleteChildren(Config.Spolox_Path))
                {
                    throw new Exception("Не удалось удалить файлы рекурсивно");
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Не удалось удалить все файлы из указанной папки", ex);
            }
        }

        private bool DeleteChildren(string directory)
        {
            bool result = true;

            //проверка поддиректорий
            foreach (string subdirectory in System.IO.Directory.GetDirectories(directory))
            {
                // Contains checks the full path, so any subdirectory whose path includes "backup"
                // is kept with all its contents.
                if (subdirectory.Contains("backup"))
                    continue; //не удаляем бекап

                // The whole subtree is deleted first. If something inside is locked or denied, the
                // code descends and removes what it can.
                if (!TryDeleteDirectory(subdirectory))
                {
                    //не удалось удалить директорию - рекурсивное погружение 
                    if (!DeleteChildren(subdirectory))
                        result = false;
                }
            }

            //проверка файлов
            foreach (string file in System.IO.Directory.GetFiles(directory))
            {
                // Substring match on the full path: ".7z" keeps archives, and "etup." keeps setup
                // files whether the first letter is upper or lower case.
                if (file.Contains(".7z") || file.Contains("etup."))
                    continue; //не удаляем бекап и установщик

                if (!TryDeleteFile(file))
                    result = false;
            }

            return result;
        }

        private bool TryDeleteDirectory(string directoryPath)
        {
            try
            {
                // Recursive delete. It fails as a whole if any item inside cannot be removed.
                System.IO.Directory.Delete(directoryPath, true);
                return true;
            }
            catch (System.IO.IOException) //пока файл или папка используется другими процессами
            {
                // Only IO and access errors count as "not deleted". Other exceptions propagate to
                // Execute.
                return false;
            }
            catch (UnauthorizedAccessException) //если у пользователя нет доступа к файлу или папке
            {
                return false;
            }
        }

        private bool TryDeleteFile(string filePath)
        {
            try
            {
                System.IO.File.Delete(filePath);
                return true;
            }
            catch (System.IO.IOException) //пока файл или папка используется другими процессами
            {
                return false;
            }
            catch (UnauthorizedAccessException) //если у пользователя нет доступа к файлу или папке
            {
                return false;
            }
        }
    }
}
