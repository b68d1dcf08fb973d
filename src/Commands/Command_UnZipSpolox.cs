/*
 * Extracts the downloaded update archive matching SpoloxArchive_Name over the install folder,
 * returning the exception from SevenZip.Extract unwrapped.
 */
using Setup.Classes.Control;
using System;

namespace Setup.Classes.Commands
{
    internal class Command_UnZipSpolox : CommandModel
    {
        public override string Name => "Распаковка АРМ \"Сполох\"";
        public override Exception Execute(ref MyProgressBar progressBar) => new SevenZip().Extract(Config.Spolox_Path, Config.SpoloxArchive_Name, $"{Config.Spolox_Path}\\", ref progressBar);
    }
}
