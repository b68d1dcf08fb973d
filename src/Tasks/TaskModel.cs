using Setup.Classes.Control;

namespace Setup.Classes.Tasks
{
    /// <summary>
    /// Шаг установки, который сам показывает свой ход на полосе прогресса
    /// </summary>
    public abstract class TaskModel
    {
        protected MyProgressBar progressBar;

        public abstract string Name { get; }

        public TaskModel() { }
        public TaskModel(ref MyProgressBar progressBar) => this.progressBar = progressBar;

        /// <summary>
        /// Выполнение шага; при ошибке бросает исключение
        /// </summary>
        internal abstract void Execute();

        /// <summary>
        /// Описание текущего действия: текст полосы прогресса, который показывает окно
        /// </summary>
        protected void ProgressDescription(string description) => Utils.Invoke(progressBar, () => progressBar.Text = description);

        protected void ProgressValue(int value, int maximum) => Utils.Progress(progressBar, value, maximum);
    }
}
