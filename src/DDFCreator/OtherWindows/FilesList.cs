/*
 * Lets the user pick which server files to download, showing each file as a checked row with its
 * name, size, server version and local version. After the dialog closes, the caller reads state
 * and filesToDownload. OK sets FilesSelected with the checked names, or Abourt when none are
 * checked, and cancel sets Abourt.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DDFCreator.HelpClass;
using DDFCreator.DDFOnline;
using DDFCreator.Utils;

namespace DDFCreator.OtherWindows
{
    public class FilesList : System.Windows.Forms.Form
    {
        #region Felder

        /// <summary>
        /// Stays NoFiles when the window is closed without either button.
        /// </summary>
        public DDFOnline.OnlineUtil.FileSelection state = DDFOnline.OnlineUtil.FileSelection.NoFiles;

        public List<string> filesToDownload = new List<string>();


        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonAbbrechen;
        private System.Windows.Forms.Button buttonOK;
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ListView listViewFiles;
        private System.Windows.Forms.ColumnHeader Files;
        private System.Windows.Forms.ColumnHeader FileSize;
        private System.Windows.Forms.ColumnHeader newVersion;
        private System.Windows.Forms.ColumnHeader oldVersion;

        #endregion

        #region Konstruktor/Destruktor

        public FilesList(List<PathElement> listOfFiles, IDDFOnlineConnection conn, SettingsSaveHelper save)
        {
            InitializeComponent();

            foreach (PathElement elem in listOfFiles)
            {
                ListViewItem item = new ListViewItem(elem.getFileName());
                item.Checked = true;
                // getFileSize is called once per file while the dialog is built. Dividing by 1024
                // and rounding to two places turns 2560 into 2.5, shown as 2.5 kB, and the decimal
                // separator follows the current culture.
                double x = conn.getFileSize(elem);
                x = x / 1024.0;
                x = Math.Round(x, 2);
                item.SubItems.Add(x.ToString() + " kB");
                
                item.SubItems.Add("V " + save.getVersion(elem.getFileName()));
                // The local version is read from the settings under the file's name. An empty
                // value shows as dashes, and anything else gets a V prefix.
                string oldVers = save.GetSetting(elem.getFileName());
                if (oldVers.Equals(""))
                    oldVers = "-----";
                else
                    oldVers = "V " + oldVers;
                item.SubItems.Add(oldVers);
                listViewFiles.Items.Add(item);
            }
        }

        #endregion

        #region Methoden

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.buttonAbbrechen = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.listViewFiles = new System.Windows.Forms.ListView();
            this.Files = new System.Windows.Forms.ColumnHeader();
            this.FileSize = new System.Windows.Forms.ColumnHeader();
            this.newVersion = new System.Windows.Forms.ColumnHeader();
            this.oldVersion = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(264, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "updatesToTransfer";
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonAbbrechen.Location = new System.Drawing.Point(248, 264);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
            this.buttonAbbrechen.TabIndex = 18;
            this.buttonAbbrechen.Text = "controlCancel";
            this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(112, 264);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(120, 32);
            this.buttonOK.TabIndex = 17;
            this.buttonOK.Text = "controlOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // listViewFiles
            // 
            this.listViewFiles.CheckBoxes = true;
            this.listViewFiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Files,
            this.FileSize,
            this.newVersion,
            this.oldVersion});
            this.listViewFiles.FullRowSelect = true;
            this.listViewFiles.GridLines = true;
            this.listViewFiles.Location = new System.Drawing.Point(16, 48);
            this.listViewFiles.MultiSelect = false;
            this.listViewFiles.Name = "listViewFiles";
            this.listViewFiles.Size = new System.Drawing.Size(435, 208);
            this.listViewFiles.TabIndex = 19;
            this.listViewFiles.UseCompatibleStateImageBehavior = false;
            this.listViewFiles.View = System.Windows.Forms.View.Details;
            // 
            // Files
            // 
            this.Files.Text = "Files";
            this.Files.Width = 150;
            // 
            // FileSize
            // 
            this.FileSize.Text = "File Size";
            this.FileSize.Width = 72;
            // 
            // newVersion
            // 
            this.newVersion.Text = "Version Server";
            this.newVersion.Width = 100;
            // 
            // oldVersion
            // 
            this.oldVersion.Text = "Version Local";
            this.oldVersion.Width = 100;
            // 
            // FilesList
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(480, 308);
            this.Controls.Add(this.listViewFiles);
            this.Controls.Add(this.buttonAbbrechen);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "FilesList";
            this.ShowInTaskbar = false;
            this.Text = "updateList";
            this.ResumeLayout(false);

        }
        #endregion

        private void buttonAbbrechen_Click(object sender, EventArgs e)
        {
            this.state = OnlineUtil.FileSelection.Abourt;
            this.Close();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Items are collected by their Text, which is the file name from getFileName, in list
            // order.
            foreach (ListViewItem item in listViewFiles.Items)
            {
                if (item.Checked)
                    filesToDownload.Add(item.Text);
            }

            // Pressing OK with no item checked counts as an abort.
            if (filesToDownload.Count > 0)
                this.state = OnlineUtil.FileSelection.FilesSelected;
            else
                this.state = OnlineUtil.FileSelection.Abourt;

            this.Close();
        }
        #endregion
    }
}
