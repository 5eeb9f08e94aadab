/*
 * Modal picker for an image file from one folder, with a preview. The constructor fills the sorted
 * list with matching files and preselects a given name; selecting an entry loads the preview, and
 * OK closes only when a preview could be loaded. When the folder is missing, the error is shown at
 * once and the list stays empty, which callers detect through FolderFound.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DDFCreator.Utils;

namespace DDFCreator.OtherWindows
{
    /// <summary>
    /// Auswahl einer Bilddatei aus einem Ordner (Gerätebilder, Icons) mit Vorschau.
    /// </summary>
    public class PictureDialog : Form
    {
        /// <summary>
        /// Each pattern is searched separately, so the list holds the files of all these types
        /// together.
        /// </summary>
        private static readonly string[] imageTypes = { "*.gif", "*.png", "*.jpg", "*.jpeg", "*.bmp", "*.ico" };

        private string folder;
        private bool folderFound;
        private ListBox listBoxFiles;
        private PictureBox pictureBoxPreview;
        private Button buttonOK;
        private Button buttonAbbrechen;

        public PictureDialog(string newFolder, string file, SettingsSaveHelper save, MultiLanguageHelper language)
        {
            InitializeComponent();
            folder = newFolder;
            folderFound = Directory.Exists(folder);
            if (!folderFound)
            {
                MessageBox.Show(language.GetTranslation("messageBoxImagesFolderNotFound") + "\n" + folder, language.GetTranslation("messageBoxFolderNotFound"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            foreach (string type in imageTypes)
                foreach (string path in Directory.GetFiles(folder, type))
                    listBoxFiles.Items.Add(Path.GetFileName(path));
            // A name that is not in the list leaves nothing selected.
            listBoxFiles.SelectedItem = file;
        }

        private void InitializeComponent()
        {
            this.listBoxFiles = new ListBox();
            this.pictureBoxPreview = new PictureBox();
            this.buttonOK = new Button();
            this.buttonAbbrechen = new Button();
            this.SuspendLayout();
            this.listBoxFiles.Location = new Point(12, 12);
            this.listBoxFiles.Name = "listBoxFiles";
            this.listBoxFiles.Size = new Size(180, 240);
            this.listBoxFiles.Sorted = true;
            this.listBoxFiles.SelectedIndexChanged += new EventHandler(this.listBoxFiles_SelectedIndexChanged);
            this.listBoxFiles.DoubleClick += new EventHandler(this.buttonOK_Click);
            this.pictureBoxPreview.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBoxPreview.Location = new Point(204, 12);
            this.pictureBoxPreview.Name = "pictureBoxPreview";
            this.pictureBoxPreview.Size = new Size(128, 128);
            this.pictureBoxPreview.SizeMode = PictureBoxSizeMode.Zoom;
            this.buttonOK.Location = new Point(12, 264);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(120, 32);
            this.buttonOK.Text = "controlOK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonAbbrechen.DialogResult = DialogResult.Cancel;
            this.buttonAbbrechen.Location = new Point(212, 264);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new Size(120, 32);
            this.buttonAbbrechen.Text = "controlCancel";
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonAbbrechen;
            this.ClientSize = new Size(344, 308);
            this.Controls.Add(this.listBoxFiles);
            this.Controls.Add(this.pictureBoxPreview);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonAbbrechen);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "PictureDialog";
            this.Text = "pictureDialogHeadline";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Wurde der Ordner gefunden? Sonst wurde der Fehler schon gemeldet.
        /// </summary>
        public bool FolderFound
        {
            get { return folderFound; }
        }

        public Image Image
        {
            get { return pictureBoxPreview.Image; }
        }

        /// <summary>
        /// Name der gewählten Datei ohne Ordner.
        /// </summary>
        public string FileName
        {
            get { return listBoxFiles.SelectedItem == null ? "" : (string)listBoxFiles.SelectedItem; }
        }

        private void listBoxFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            pictureBoxPreview.Image = null;
            if (listBoxFiles.SelectedItem == null)
                return;
            try
            {
                // A file that cannot be read as an image leaves the preview empty; the error only
                // goes to the console.
                pictureBoxPreview.Image = DDFZipUtil.readImage(File.OpenRead(Path.Combine(folder, FileName)));
            }
            catch (Exception ex)
            {
                Console.WriteLine("PictureDialog, Vorschau: " + ex.Message);
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Without a loaded preview, OK and double-click do nothing.
            if (Image == null)
                return;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
