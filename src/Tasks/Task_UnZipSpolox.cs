/*
 * Extracts the update archive matching SpoloxArchive_Name over the install folder as one reported
 * step. It throws a wrapped exception when SevenZip.Extract returns one.
 */
using Setup.Classes.Control;
using System;

namespace Setup.Classes.Tasks
{
    internal class Task_UnZipSpolox : TaskModel
    {
        public override string Name => "Распаковка обновлений АРМ \"Сполох\"";
        public Task_UnZipSpolox(ref MyProgressBar progressBar) : base(ref progressBar) { }
        internal override void Execute()
        {
            ProgressDescription("Распаковываем обновление");
            // Progress is set to 1 of 1 before extraction, and Extract also receives the bar by
            // reference.
            ProgressValue(1, 1);
            Exception unzipException = new SevenZip().Extract(Config.Spolox_Path, Config.SpoloxArchive_Name, $"{Config.Spolox_Path}\\", ref progressBar);
            if (unzipException != null)
            {
                throw new Exception("Не удалось распаковать обновления АРМ \"Сполох\"", unzipException);
            }

        }
    }
}
