/*
 * Installer step base: a display Name, and Execute returns an Exception or null.
 */
using Setup.Classes.Control;
using System;

namespace Setup.Classes.Commands
{
    public abstract class CommandModel
    {
        public abstract string Name { get; }
        public abstract Exception Execute(ref MyProgressBar progressBar);
    }
}
