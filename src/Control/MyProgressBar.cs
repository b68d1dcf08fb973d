/*
 * A ProgressBar whose Value setter ignores out-of-range values and raises its own ValueChanged
 * event after each accepted set.
 */
using System.Windows.Forms;

namespace Setup.Classes.Control
{
    public class MyProgressBar : ProgressBar
    {
        /// <summary>
        /// This hides the base Value with new, so code that holds the bar as a plain ProgressBar
        /// bypasses both the range check and the event.
        /// </summary>
        public new int Value 
        {
            get => base.Value;
            set
            {
                // With Minimum 0 and Maximum 100, setting 150 leaves the bar unchanged and raises
                // no event. Setting the current value again still raises the event.
                if (value >= Minimum && value <= Maximum)
                {
                    base.Value = value;
                    OnValueChanged(new ProgressBarChangedEventArgs { Value = value });
                    Invalidate();
                }
            }
        }

        public event System.EventHandler<ProgressBarChangedEventArgs> ValueChanged;
        protected virtual void OnValueChanged(ProgressBarChangedEventArgs e) => ValueChanged?.Invoke(this, e);
        public class ProgressBarChangedEventArgs : System.EventArgs
        {
            public int Value { get; set; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        private System.ComponentModel.IContainer components = null;
    }
}
