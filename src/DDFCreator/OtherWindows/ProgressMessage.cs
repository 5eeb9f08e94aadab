/*
 * A fixed dialog without a control box that reports progress through a long check while the caller
 * keeps running on the UI thread. Every text passed in is a key looked up through the language
 * helper. The progress methods call Application.DoEvents, so the window repaints and takes input
 * between steps without a second thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DDFCreator.Utils;

namespace DDFCreator.OtherWindows
{
    /// <summary>
    /// Fortschrittsfenster für das Prüfen einer DDF und die Verbindung zum DDF-Server.
    /// Die Texte werden als Schlüssel der Sprachdatei übergeben.
    /// </summary>
    public class ProgressMessage : Form
    {
        private MultiLanguageHelper language;
        private Label labelMain;
        private Label labelWorking;
        private Label labelNumber;
        private ProgressBar progressBar;
        /// <summary>
        /// Translated prefixes are kept here so progressBarRefresh can append changing text to
        /// them. They stay empty until WorkingText or NumberText is set.
        /// </summary>
        private string workingText = "";
        private string numberText = "";

        public ProgressMessage(MultiLanguageHelper newLanguage, string headlineKey)
        {
            InitializeComponent();
            language = newLanguage;
            Text = language.GetTranslation(headlineKey);
        }

        private void InitializeComponent()
        {
            this.labelMain = new Label();
            this.labelWorking = new Label();
            this.labelNumber = new Label();
            this.progressBar = new ProgressBar();
            this.SuspendLayout();
            this.labelMain.Location = new System.Drawing.Point(12, 9);
            this.labelMain.Name = "labelMain";
            this.labelMain.Size = new System.Drawing.Size(300, 20);
            this.labelWorking.Location = new System.Drawing.Point(12, 32);
            this.labelWorking.Name = "labelWorking";
            this.labelWorking.Size = new System.Drawing.Size(300, 20);
            this.labelNumber.Location = new System.Drawing.Point(12, 55);
            this.labelNumber.Name = "labelNumber";
            this.labelNumber.Size = new System.Drawing.Size(300, 20);
            this.progressBar.Location = new System.Drawing.Point(12, 80);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(300, 20);
            this.ClientSize = new System.Drawing.Size(324, 112);
            this.Controls.Add(this.labelMain);
            this.Controls.Add(this.labelWorking);
            this.Controls.Add(this.labelNumber);
            this.Controls.Add(this.progressBar);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "ProgressMessage";
            this.ResumeLayout(false);
        }

        public string MainText
        {
            // Refresh repaints at once instead of waiting for the message loop.
            set { labelMain.Text = language.GetTranslation(value); Refresh(); }
        }

        public string WorkingText
        {
            set { workingText = language.GetTranslation(value); labelWorking.Text = workingText; labelWorking.Visible = true; }
        }

        public string NumberText
        {
            set { numberText = language.GetTranslation(value); labelNumber.Text = numberText; labelNumber.Visible = true; }
        }

        /// <summary>
        /// Wartet, ohne die Oberfläche anzuhalten.
        /// </summary>
        public void sleep(int milliseconds)
        {
            // Busy-waits until the deadline and pumps messages every 10 ms so the dialog keeps
            // painting. The call returns no sooner than the requested time.
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public void setProgressBar(int value)
        {
            // Clamps the value into the bar's range so the assignment cannot throw: with Maximum
            // 100, a value of 120 shows 100 and -5 shows Minimum.
            progressBar.Value = Math.Max(progressBar.Minimum, Math.Min(progressBar.Maximum, value));
            Application.DoEvents();
        }

        public void setProgressBarMax(int max)
        {
            progressBar.Maximum = max;
        }

        public void progressBarStart()
        {
            setProgressBar(0);
        }

        /// <summary>
        /// Ein Schritt der Prüfung: der Knoten wird angezeigt.
        /// </summary>
        public void progressBarStep(XmlNode node)
        {
            // The element name is used as a translation key. Once the bar reaches Maximum, further
            // steps keep it there through the clamp.
            WorkingText = node.Name;
            setProgressBar(progressBar.Value + 1);
        }

        public void progressBarFinish()
        {
            setProgressBar(progressBar.Maximum);
        }

        /// <summary>
        /// Hängt die Texte an die Beschriftungen an.
        /// </summary>
        public void progressBarRefresh(string working, string number)
        {
            // Text is added to the stored prefix, not to the current label text, so each call
            // replaces the suffix of the previous one.
            labelWorking.Text = workingText + working;
            labelNumber.Text = numberText + number;
            Application.DoEvents();
        }

        public void hideLabels()
        {
            labelWorking.Visible = labelNumber.Visible = false;
        }
    }
}
