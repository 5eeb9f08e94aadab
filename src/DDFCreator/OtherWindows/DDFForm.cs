/*
 * One child window of the main editor, holding a single form-description document. XMLUtil keeps
 * the document and ElementUtil the components drawn on the window, and the constructor links the
 * two to each other, to the main window and to this form before loading the file. The window size
 * comes from the document's form width and height, and mouse and key input go to ElementUtil.
 * Resizing records the size the document holds as the starting size and restarts the parent's timerDDFScale, and acceptScale
 * writes a changed size back into the document. Saving goes through XMLUtil with ElementUtil's
 * current path and clears isChanged, and closing with unsaved changes asks whether to save and may
 * be cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using DDFCreator.Utils;

namespace DDFCreator.OtherWindows
{
    /// <summary>
    /// Zusammenfassung für DDFForm.
    /// </summary>
    public class DDFForm : Form
    {
        /// <summary>
        /// Liste aller im Form enthaltenen Objekte
        /// </summary>
        ObjectList list;
        /// <summary>
        /// DDF zur Darstellung der Eigenschaften des Form
        /// </summary>
        XMLUtil ddf;
        /// <summary>
        /// Das Element welches die Komponenten ausliest
        /// </summary>
        ElementUtil elem;
        MultiLanguageHelper language;
        SettingsSaveHelper save;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// True once the document has a real file behind it. It is set by opening any file other
        /// than newDDF.xcq or by a successful saveFileAs, and it decides on close whether saving
        /// needs a file dialog.
        /// </summary>
        bool uploadAllowed = false;
        /// <summary>
        /// Hilfsvariable zur Speicherung der Ausgangswerte.
        /// </summary>
        public int cHeightStart = -1;
        /// <summary>
        /// Hilfsvariable zur Speicherung der Ausgangswerte.
        /// </summary>
        public int cWidthStart = -1;

        public DDFForm(Form1 mainForm, SettingsSaveHelper save, MultiLanguageHelper language, String FileName)
            : base()
        {
            InitializeComponent();

            list = new ObjectList(this);

            this.language = language;

            ddf = new XMLUtil(save, language, this);

            elem = new ElementUtil(mainForm, ddf, save, language);

            this.save = save;

            elem.ElemForm = this;

            // XMLUtil is built before ElementUtil because ElementUtil takes it in its constructor,
            // and setElementUtil then links them the other way.
            ddf.setElementUtil(elem);

            ddf.setBackButton(mainForm.menuBack);

            // The Resize and Closing handlers cast MdiParent to Form1, so this window works only
            // as a child of Form1.
            this.MdiParent = mainForm;

            // Load errors are reported inside openFile, so construction goes on even for an
            // unreadable file, and isValid below decides whether the window is shown.
            this.openFile(FileName);

            this.ContextMenu = mainForm.mainContextMenu;

            this.MouseDown += new MouseEventHandler(this.elem.panel_MouseDown);

            this.MouseUp += new MouseEventHandler(this.elem.panel_MouseUp);

            this.MouseMove += new MouseEventHandler(this.elem.panel_MouseMove);

            this.KeyDown += new KeyEventHandler(DDFForm_KeyDown);
            this.KeyUp += new KeyEventHandler(DDFForm_KeyUp);

            this.GotFocus += new EventHandler(mainForm.DDFForm_GotFocus);

            this.Closing += new CancelEventHandler(DDFForm_Closing);

            Name = "DDF";

            // Sized before the Resize handler is attached, so the initial sizing neither records a
            // start size nor touches the parent's timer.
            this.refreshSize();

            this.Resize += new EventHandler(this.DDFForm_Resize);
            // Malen
            this.Paint += new PaintEventHandler(DDFForm_Paint);

            // An invalid document leaves the window created but hidden.
            if (isValid)
                this.Show();
        }


        /// <summary>
        /// Bereinigt alle verwendeten Ressourcen.
        /// </summary>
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
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            // Die Pixel des Fensters sind die Koordinaten der DDF: nicht an die Schrift anpassen
            this.AutoScale = false;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.ClientSize = new System.Drawing.Size(224, 302);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DDFForm";
            this.ShowInTaskbar = false;
            this.Text = "DDFForm";

        }
        #endregion

        /// <summary>
        /// Aktualliziert die Größe des Formulars an Hand der Größe in der DDF.
        /// </summary>
        public void refreshSize()
        {
            this.Size = documentSize();
        }

        /// <summary>
        /// Die Fenstergröße zur Größe in der DDF.
        /// </summary>
        private Size documentSize()
        {
            // 8 is added to the stored width and 36 to the stored height, so width 200 and height
            // 300 give a 208 by 336 window. A value that is not an integer string throws
            // FormatException.
            return new Size(8 + Convert.ToInt32(this.ddf.getValue("form", "width")), 36 + Convert.ToInt32(this.ddf.getValue("form", "height")));
        }
        /// <summary>
        /// Liste aller Komponenten innerhalb des Formulars.
        /// </summary>
        public ObjectList FormList
        {
            get
            {
                return this.list;
            }
        }

        /// <summary>
        /// Gibt den Status der Uploadfähigkeit zurück.
        /// </summary>
        public bool canUpload
        {
            get
            {
                return this.uploadAllowed;
            }
        }

        /// <summary>
        /// Gibt den Status der DDF zurück.
        /// </summary>
        public bool isValid
        {
            get
            {
                // Recomputed on every read by asking XMLUtil.
                return this.ddf.CorrectDDF();
            }
        }
        /// <summary>
        /// Gibt die DDF der DDF wieder.
        /// </summary>
        public XMLUtil Ddf
        {
            get
            {
                return this.ddf;
            }
        }
        /// <summary>
        /// Das ElementUtil welches die Formularkomponenten verwaltet.
        /// </summary>
        public ElementUtil Elem
        {
            get
            {
                return this.elem;
            }
            set
            {
                this.elem = value;
            }
        }

        /// <summary>
        /// Speichert die Datei in der angegebenen Datei.
        /// </summary>
        /// <param name="FileName">Voller Pfad der Zieldatei.</param>
        /// <returns>True, bei Erfolg</returns>
        public bool saveFileAs(String FileName)
        {
            // The path is set before saving because saveDDF writes to elem.ActualPathElement. It
            // stays set even when saving fails.
            elem.ActualPath = FileName;

            bool result = this.ddf.saveDDF(elem.ActualPathElement);

            if (result)
            {
                this.Text = Path.GetFileName(FileName);
                // A successful Save As gives the document a real file, so later closes save
                // directly instead of asking for a name.
                this.uploadAllowed = true;
                this.ddf.isChanged = false;
            }

            return result;
        }
        /// <summary>
        /// Speichert die Datei ab.
        /// </summary>
        /// <returns>True, bei Erfolg</returns>
        public bool saveFile()
        {
            // Writes to the path already held by ElementUtil and leaves uploadAllowed unchanged.
            bool result = this.ddf.saveDDF(elem.ActualPathElement);

            if (result)
            {
                this.Text = Path.GetFileName(elem.ActualPathElement.getFileName());
                this.ddf.isChanged = false;
            }


            return result;
        }

        /// <summary>
        /// Öffnet die angegebene Datei.
        /// </summary>
        /// <param name="FileName">Voller Pfad der zu öffnenden Datei.</param>
        private void openFile(String FileName)
        {
            elem.ActualPath = FileName;

            try
            {
                this.ddf.loadDDF(elem.ActualPathElement);
            }
            catch (Exception e)
            {
                // The error is shown and swallowed, and CorrectDDF decides afterwards whether the
                // load counts.
                System.Windows.Forms.MessageBox.Show(e.Message, language.GetTranslation("wordError")
                    , MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (this.ddf.CorrectDDF())
            {
                this.elem.firstLoad = true;
                // A file named exactly newDDF.xcq, in any folder, is treated as a new unsaved
                // document: loadDDF and uploadAllowed become false and the title shows the
                // translated new-document text. The comparison is case-sensitive, so NewDDF.xcq
                // counts as an ordinary file.
                this.elem.loadDDF = this.uploadAllowed = !Path.GetFileName(FileName).Equals("newDDF.xcq");
                elem.refresh();
                if (uploadAllowed)
                    this.Text = Path.GetFileName(FileName);
                else
                    this.Text = language.GetTranslation("stringNewDDF");
            }
        }

        /// <summary>
        /// Übernimmt die Größenänderung des Formulars.
        /// </summary>
        public void acceptScale()
        {
            // Writes back only when the size differs from the document's size recorded at the first
            // Resize; for example, a start height of 336 and a current height of 400 triggers it.
            // backupRecord(true) and backupRecord(false) bracket the change.
            if ((this.cHeightStart != this.Height) || (this.cWidthStart != this.Width))
            {
                ddf.backupRecord(true);
                this.ddf.acceptFormScale(this);
                ddf.backupRecord(false);
            }
            // Reset to -1 in every case, so the next Resize records a fresh starting size.
            cHeightStart = cWidthStart = -1;
        }

        /// <summary>
        /// Holt einen freien Punkt innerhalb des Fomulars.
        /// </summary>
        /// <returns>Der Punkt an dem sich kein Objekt befindet.</returns>
        public System.Drawing.Point getFreePoint()
        {
            // Always returns (100, 100), whatever the window holds.
            return new System.Drawing.Point(100, 100);
        }

        private void DDFForm_Resize(object sender, EventArgs e)
        {
            // Only the first Resize after a reset records the start: the size the document holds,
            // which is the size the window had before the drag (the event comes after the change).
            if (cHeightStart == -1)
            {
                cHeightStart = documentSize().Height;
            }

            if (cWidthStart == -1)
            {
                cWidthStart = documentSize().Width;
            }

            Form1 mdiParent = (Form1)MdiParent;
            // Switching the parent's timer off and on again on every Resize event restarts it
            // while resizing continues.
            mdiParent.timerDDFScale.Enabled = false;
            mdiParent.timerDDFScale.Enabled = true;
        }

        private void DDFForm_KeyDown(object sender, KeyEventArgs e)
        {
            this.elem.normalKeyFunktions(e);
        }

        private void DDFForm_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void DDFForm_Closing(object sender, CancelEventArgs e)
        {
            // Without unsaved changes the window closes without a question.
            if (Ddf.isChanged)
            {
                DialogResult answer = System.Windows.Forms.MessageBox.Show(language.GetTranslation("stringQuestionSave"), language.GetTranslation("messageBoxInformation"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (answer.Equals(DialogResult.Yes))
                {
                    // A document with a real file is saved in place, while a new one needs a file
                    // name from a dialog.
                    if (canUpload)
                    {
                        // Schlägt das Speichern fehl, bleibt das Fenster mit seinen Änderungen offen.
                        if (!saveFile())
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                    else
                    {
                        SaveFileDialog s_dialog = new SaveFileDialog();
                        SaveFileName sfn = new SaveFileName(this.Ddf);
                        s_dialog.FileName = sfn.newFileName;
                        // ZIP is listed first and is the default extension, so a name typed
                        // without an extension gets .zip.
                        s_dialog.Filter = "DDF ZIP Files (*.ZIP)|*.zip|DDF Files (*.XML)|*.xml";
                        s_dialog.Title = language.GetTranslation("saveFileDialogHeadline");
                        s_dialog.AddExtension = true;
                        s_dialog.DefaultExt = ".zip";
                        s_dialog.RestoreDirectory = true;
                        DialogResult result = s_dialog.ShowDialog();
                        bool saved = result == DialogResult.OK && this.saveFileAs(s_dialog.FileName);
                        s_dialog.Dispose();
                        if (!saved)
                        {
                            // Cancelling the dialog, or a failed save, keeps the window open and returns
                            // before the main window is told about the close. Answering No closes without
                            // saving.
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }
            // Every close that goes ahead ends by calling checkAllMDIClosed on the main window.
            Form1 form1 = (Form1)MdiParent;
            form1.checkAllMDIClosed();
            base.Dispose();
        }

        /// <summary>
        /// The grid setting is compared case-insensitively with "true", and a Raster value of 1 or
        /// less draws nothing. Points go at every multiple of the raster across the full window
        /// Width and Height; with raster 10 and width 208, x runs 0, 10 and on up to 200, which
        /// gives 21 columns.
        /// </summary>
        private void DDFForm_Paint(object sender, PaintEventArgs e)
        {
            // wird das Hintergrundgitter angezeigt?
            if (save.GetSetting("DisplayRaster").ToLower().Equals("true"))
            {
                // Rastergröße
                int raster = (save.GetSettingInt("Raster"));

                // wenn Rastergröße nicht 1 (dann ist sowieso nichts zu sehen) ist soll das Raster gemalt werden
                if (raster > 1)
                {
                    // Stift zum malen der Gitterpunkte
                    Pen black = new Pen(System.Drawing.Color.Black);
                    // Stift zum löschen der ersten Pixelspalte des Gitters
                    Pen invisible = new Pen(this.BackColor);

                    // malt die Gitterpunkte
                    for (int x = 0; x < this.Width; x += raster)
                        for (int y = 0; y < this.Height; y += raster)
                        {
                            e.Graphics.DrawLine(black, x, y, x + 1, y);
                            // löscht die erste Pixelspalte des Gitters
                            e.Graphics.DrawLine(invisible, x + 1, y, x + 2, y);
                        }

                    black.Dispose();
                    invisible.Dispose();
                }
            }
        }
    }
}
