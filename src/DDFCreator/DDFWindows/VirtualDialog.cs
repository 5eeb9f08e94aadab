/*
 * Modal checklist dialog for picking the channels that make up a virtual channel. Callers fill it
 * with addItem, can preselect entries through checked_items, and read the comma-separated
 * selection back after OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DDFCreator.Utils;

namespace DDFCreator.DDFWindows
{
    /// <summary>
    /// Auswahl der Kanäle, aus denen ein virtueller Kanal besteht.
    /// </summary>
    public class VirtualDialog : Form
    {
        private CheckedListBox listChannels;
        private Button buttonOK;
        private Button buttonAbbrechen;
        /// <summary>
        /// Channel ids in the same order as the list entries, so a list index also indexes this
        /// list.
        /// </summary>
        private List<string> channels = new List<string>();

        public VirtualDialog(MultiLanguageHelper newLanguage)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.listChannels = new CheckedListBox();
            this.buttonOK = new Button();
            this.buttonAbbrechen = new Button();
            this.SuspendLayout();
            this.listChannels.CheckOnClick = true;
            this.listChannels.Location = new System.Drawing.Point(12, 12);
            this.listChannels.Name = "listChannels";
            this.listChannels.Size = new System.Drawing.Size(252, 200);
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(12, 224);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(120, 32);
            this.buttonOK.Text = "controlOK";
            this.buttonAbbrechen.DialogResult = DialogResult.Cancel;
            this.buttonAbbrechen.Location = new System.Drawing.Point(144, 224);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
            this.buttonAbbrechen.Text = "controlCancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonAbbrechen;
            this.ClientSize = new System.Drawing.Size(276, 268);
            this.Controls.Add(this.listChannels);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonAbbrechen);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "VirtualDialog";
            this.Text = "virtualDialogHeadline";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Bietet einen Kanal mit seinem Namen zur Auswahl an.
        /// </summary>
        public void addItem(string channel, string name)
        {
            channels.Add(channel);
            listChannels.Items.Add(channel + ": " + name);
        }

        /// <summary>
        /// Die gewählten Kanäle durch Kommas getrennt, null wenn keiner gewählt ist.
        /// </summary>
        public string checked_items
        {
            get
            {
                List<string> chosen = new List<string>();
                // Example: with channels "1", "2", "3" added and the first and third checked, the
                // result is "1,3".
                foreach (int index in listChannels.CheckedIndices)
                    chosen.Add(channels[index]);
                return chosen.Count == 0 ? null : String.Join(",", chosen.ToArray());
            }
            set
            {
                // A null value unchecks every channel. Only channels already added are touched, so
                // addItem must come first. Example: "2,5" checks the entries for channels 2 and 5.
                List<string> chosen = new List<string>((value == null ? "" : value).Split(','));
                for (int i = 0; i < channels.Count; i++)
                    listChannels.SetItemChecked(i, chosen.Contains(channels[i]));
            }
        }
    }
}
