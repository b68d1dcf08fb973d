using Setup.Classes.Control;
using Setup.Classes.Tasks;
using System;
using System.Threading;
using System.Windows.Forms;

namespace Setup.Classes
{
    /// <summary>
    /// Окно установщика: название шага, описание действия и ход выполнения
    /// </summary>
    internal class MainForm : Form
    {
        private readonly Label stepLabel = new Label { Dock = DockStyle.Top, Height = 30 };
        private readonly MyProgressBar progressBar = new MyProgressBar { Dock = DockStyle.Top, Height = 25 };
        private readonly Label percentLabel = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly Label descriptionLabel = new Label { Dock = DockStyle.Fill };

        public MainForm(string[] args)
        {
            Text = "Установка АРМ \"Сполох\"";
            Width = 520;
            Height = 420;
            Controls.AddRange(new System.Windows.Forms.Control[] { descriptionLabel, percentLabel, progressBar, stepLabel });
            progressBar.TextChanged += (sender, e) => descriptionLabel.Text = progressBar.Text;
            progressBar.ValueChanged += (sender, e) => percentLabel.Text = $"{e.Value * 100 / Math.Max(progressBar.Maximum, 1)} %";
            Shown += (sender, e) => new Thread(() => Run(args)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Выполнение шагов задания по порядку до первой ошибки
        /// </summary>
        private void Run(string[] args)
        {
            string result = "Готово";
            string description = "";
            try
            {
                foreach (TaskModel step in Program.Steps(args, progressBar))
                {
                    Utils.Invoke(this, () =>
                    {
                        stepLabel.Text = step.Name;
                        progressBar.Text = "";
                    });
                    step.Execute();
                }
            }
            catch (Exception ex)
            {
                result = "Ошибка";
                for (Exception inner = ex; inner != null; inner = inner.InnerException)
                    description += inner.Message + Environment.NewLine;
            }
            Utils.Invoke(this, () =>
            {
                stepLabel.Text = result;
                progressBar.Text = description;
            });
        }
    }
}
