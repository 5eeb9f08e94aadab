/*
 * A settings dialog that loads stored values into its controls when it opens and writes them back
 * on OK. It matches each control's Name against the keys in the shared save helper. The grid
 * checkbox controls whether the grid-size box and the display-grid checkbox can be used, and a
 * stored grid size of 1 or less means the grid is off. The language list is built from the .xcl
 * files in the Language folder under the startup path. OK validates the input first, then stores
 * the control texts, the display flag and the chosen language file and writes them to file; Cancel
 * only closes.
 */
namespace DDFCreator.DDFWindows
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.IO;
    
    public class DDF_Settings : System.Windows.Forms.Form
    {
    	/// <summary>
    	/// Helper passed in by the caller and shared with it; it is read on load and written only
    	/// when OK passes validation.
    	/// </summary>
    	private DDFCreator.Utils.SettingsSaveHelper save;
    	/// <summary>
    	/// Folder under which "\\Language" is searched for .xcl files; if that folder is missing,
    	/// Directory.GetFiles throws while the dialog loads.
    	/// </summary>
    	private string StartupPath;
	private DDFCreator.Utils.MultiLanguageHelper language;
        
        private System.Windows.Forms.Button buttonAbbrechen;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Label labelRaster;
        private System.Windows.Forms.Label labelRasterung;
        private System.Windows.Forms.TextBox Raster;
        private System.Windows.Forms.CheckBox checkBoxRaster;
        private System.Windows.Forms.ComboBox comboBoxLanguage;
        private System.Windows.Forms.TextBox imageFolderPath;
        private System.Windows.Forms.Button browseFolder;
        public System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelLanguage;
        private System.Windows.Forms.Label labelImageFolderPath;
        private System.Windows.Forms.Label labelImageFolderDescription;
        private System.Windows.Forms.Label labelRasterDisplay;
        private System.Windows.Forms.CheckBox checkBoxRasterDisplay;
        private System.ComponentModel.IContainer components;
        
        public DDF_Settings(DDFCreator.Utils.SettingsSaveHelper newSave, string newStartupPath, DDFCreator.Utils.MultiLanguageHelper newLanguage)
        {
            this.save = newSave;
            this.StartupPath = newStartupPath;
            this.language = newLanguage;
                

            InitializeComponent();
        }
        
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.buttonAbbrechen = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelRaster = new System.Windows.Forms.Label();
            this.checkBoxRaster = new System.Windows.Forms.CheckBox();
            this.labelRasterung = new System.Windows.Forms.Label();
            this.Raster = new System.Windows.Forms.TextBox();
            this.labelLanguage = new System.Windows.Forms.Label();
            this.comboBoxLanguage = new System.Windows.Forms.ComboBox();
            this.imageFolderPath = new System.Windows.Forms.TextBox();
            this.labelImageFolderPath = new System.Windows.Forms.Label();
            this.browseFolder = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelImageFolderDescription = new System.Windows.Forms.Label();
            this.labelRasterDisplay = new System.Windows.Forms.Label();
            this.checkBoxRasterDisplay = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonAbbrechen.Location = new System.Drawing.Point(152, 227);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
            this.buttonAbbrechen.TabIndex = 16;
            this.buttonAbbrechen.Text = "controlCancel";
            this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(16, 227);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(120, 32);
            this.buttonOK.TabIndex = 15;
            this.buttonOK.Text = "controlOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // labelRaster
            // 
            this.labelRaster.Location = new System.Drawing.Point(16, 12);
            this.labelRaster.Name = "labelRaster";
            this.labelRaster.Size = new System.Drawing.Size(104, 16);
            this.labelRaster.TabIndex = 17;
            this.labelRaster.Text = "rasterOnOff";
            // 
            // checkBoxRaster
            // 
            this.checkBoxRaster.Location = new System.Drawing.Point(120, 12);
            this.checkBoxRaster.Name = "checkBoxRaster";
            this.checkBoxRaster.Size = new System.Drawing.Size(16, 16);
            this.checkBoxRaster.TabIndex = 18;
            this.checkBoxRaster.CheckedChanged += new System.EventHandler(this.checkBoxRaster_CheckedChanged);
            // 
            // labelRasterung
            // 
            this.labelRasterung.Location = new System.Drawing.Point(16, 59);
            this.labelRasterung.Name = "labelRasterung";
            this.labelRasterung.Size = new System.Drawing.Size(104, 16);
            this.labelRasterung.TabIndex = 19;
            this.labelRasterung.Text = "rasterInPixel";
            // 
            // Raster
            // 
            this.Raster.Location = new System.Drawing.Point(120, 56);
            this.Raster.Name = "Raster";
            this.Raster.Size = new System.Drawing.Size(48, 20);
            this.Raster.TabIndex = 0;
            // 
            // labelLanguage
            // 
            this.labelLanguage.Location = new System.Drawing.Point(16, 83);
            this.labelLanguage.Name = "labelLanguage";
            this.labelLanguage.Size = new System.Drawing.Size(104, 16);
            this.labelLanguage.TabIndex = 20;
            this.labelLanguage.Text = "labelLanguage";
            // 
            // comboBoxLanguage
            // 
            this.comboBoxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLanguage.Location = new System.Drawing.Point(120, 83);
            this.comboBoxLanguage.Name = "comboBoxLanguage";
            this.comboBoxLanguage.Size = new System.Drawing.Size(136, 21);
            this.comboBoxLanguage.TabIndex = 21;
            // 
            // imageFolderPath
            // 
            this.imageFolderPath.Location = new System.Drawing.Point(16, 139);
            this.imageFolderPath.Name = "imageFolderPath";
            this.imageFolderPath.Size = new System.Drawing.Size(240, 20);
            this.imageFolderPath.TabIndex = 22;
            // 
            // labelImageFolderPath
            // 
            this.labelImageFolderPath.Location = new System.Drawing.Point(16, 115);
            this.labelImageFolderPath.Name = "labelImageFolderPath";
            this.labelImageFolderPath.Size = new System.Drawing.Size(232, 16);
            this.labelImageFolderPath.TabIndex = 23;
            this.labelImageFolderPath.Text = "labelImageFolderPath";
            // 
            // browseFolder
            // 
            this.browseFolder.Location = new System.Drawing.Point(256, 138);
            this.browseFolder.Name = "browseFolder";
            this.browseFolder.Size = new System.Drawing.Size(24, 22);
            this.browseFolder.TabIndex = 24;
            this.browseFolder.Text = "...";
            this.browseFolder.Click += new System.EventHandler(this.browseFolder_Click);
            // 
            // labelImageFolderDescription
            // 
            this.labelImageFolderDescription.Location = new System.Drawing.Point(8, 171);
            this.labelImageFolderDescription.Name = "labelImageFolderDescription";
            this.labelImageFolderDescription.Size = new System.Drawing.Size(280, 48);
            this.labelImageFolderDescription.TabIndex = 25;
            this.labelImageFolderDescription.Text = "labelImageFolderDescription";
            // 
            // labelRasterDisplay
            // 
            this.labelRasterDisplay.Location = new System.Drawing.Point(16, 34);
            this.labelRasterDisplay.Name = "labelRasterDisplay";
            this.labelRasterDisplay.Size = new System.Drawing.Size(104, 16);
            this.labelRasterDisplay.TabIndex = 26;
            this.labelRasterDisplay.Text = "rasterDisplay";
            // 
            // checkBoxRasterDisplay
            // 
            this.checkBoxRasterDisplay.Location = new System.Drawing.Point(120, 34);
            this.checkBoxRasterDisplay.Name = "checkBoxRasterDisplay";
            this.checkBoxRasterDisplay.Size = new System.Drawing.Size(16, 16);
            this.checkBoxRasterDisplay.TabIndex = 27;
            // 
            // DDF_Settings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 269);
            this.Controls.Add(this.checkBoxRasterDisplay);
            this.Controls.Add(this.labelRasterDisplay);
            this.Controls.Add(this.labelImageFolderDescription);
            this.Controls.Add(this.browseFolder);
            this.Controls.Add(this.labelImageFolderPath);
            this.Controls.Add(this.imageFolderPath);
            this.Controls.Add(this.Raster);
            this.Controls.Add(this.comboBoxLanguage);
            this.Controls.Add(this.labelLanguage);
            this.Controls.Add(this.labelRasterung);
            this.Controls.Add(this.checkBoxRaster);
            this.Controls.Add(this.labelRaster);
            this.Controls.Add(this.buttonAbbrechen);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "DDF_Settings";
            this.Text = "menuSettings";
            this.Load += new System.EventHandler(this.DDF_Settings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Any control whose Name is also a setting key gets the stored text, such as the Raster
        /// text box when a Raster key exists.
        /// </summary>
        private void DDF_Settings_Load(object sender, System.EventArgs e) {
            foreach (Control control in this.Controls) {
                    if (save.HasSetting(control.Name) ) {
                        control.Text = save.GetSetting(control.Name); 
                    }
            }
            
            // Lowercasing first means "True" and "TRUE" also switch the display checkbox on.
            if(save.GetSetting("DisplayRaster").ToLower().Equals("true")) {
               checkBoxRasterDisplay.Checked = true; 
            }
            
            // A stored grid of 8 checks the box, and that change fires
            // checkBoxRaster_CheckedChanged, which fills Raster again. A stored grid of 1 fires
            // nothing because the box is already unchecked, so this branch clears and disables the
            // controls itself.
            if (save.GetSettingInt("Raster") > 1) {
                checkBoxRaster.Checked = true;
                checkBoxRasterDisplay.Enabled = true;
            } else {
            	checkBoxRaster.Checked = false;
                checkBoxRasterDisplay.Enabled = false;
                checkBoxRasterDisplay.Checked = false;
            	Raster.Enabled = false;
            	Raster.Text = "";             					
            }
            
            // Only bare file names are listed, so the match below compares them with
            // usedLanguageFile by name alone.
            string[] fileList = Directory.GetFiles(StartupPath + "\\Language", "*.xcl");
        	foreach (string currentFile in fileList) {
        		comboBoxLanguage.Items.Add(Path.GetFileName(currentFile));	
        	}
        	// If no file matches, SelectedIndex stays -1 and OK then leaves the stored language
        	// unchanged.
        	for(int i = 0; i < comboBoxLanguage.Items.Count; i++) {
               if(comboBoxLanguage.Items[i].Equals(save.GetSetting("usedLanguageFile"))) {
                comboBoxLanguage.SelectedIndex = i;
                break;
               }
            }
        }

        void checkBoxRaster_CheckedChanged(object sender, System.EventArgs e) {
            CheckBox checkBox = (CheckBox) sender;
            
            if (checkBox.Checked) {
           	    Raster.Enabled = true;
           	    checkBoxRasterDisplay.Enabled = true;
                // A stored 1 means the grid is off, so turning it back on offers 8 rather than 1.
                if (save.GetSetting("Raster").Equals("1")) {
                	Raster.Text = "8";
                } else {
                    Raster.Text = save.GetSetting("Raster");
                }
               
                if(save.GetSetting("DisplayRaster").ToLower().Equals("true")){
                    checkBoxRasterDisplay.Checked = true;
                }
            }
            else {
               	Raster.Enabled = false;
               	Raster.Text = "";
               	checkBoxRasterDisplay.Checked = false;
               	checkBoxRasterDisplay.Enabled = false;
            }
        }

        void buttonAbbrechen_Click(object sender, System.EventArgs e) {
            Close();
        }

        void buttonOK_Click(object sender, System.EventArgs e) {
            if (this.checkInput()) {
                string buffer;
               // This runs after checkInput, so a disabled, empty Raster box has already become
               // "1" and is saved as grid off.
               foreach (Control control in this.Controls) {
                    if (save.HasSetting(control.Name) ) {
                        save.SetSetting(control.Name, control.Text);
                    }
                }
                
                buffer = (checkBoxRasterDisplay.Checked) ? "true" : "false";
                save.AddSetting("DisplayRaster", buffer);
                // ohne gewählte Sprache (ihre Datei fehlt im Ordner) bleibt die gespeicherte
                if (comboBoxLanguage.SelectedItem != null) {
                // The notice is shown only when the chosen file differs from the stored one; the
                // setting is updated either way.
                if(!(save.GetSetting("usedLanguageFile").Equals(comboBoxLanguage.SelectedItem.ToString())))
                MessageBox.Show(language.GetTranslation("messageBoxLanguageChanged"), language.GetTranslation("messageBoxInformation"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                save.SetSetting("usedLanguageFile", comboBoxLanguage.SelectedItem.ToString());
                }
               // Every change above stays only in the helper until this write.
               save.saveToFile();
               this.Close();
            }
        }    
            
    
        /**
        * checkinput checks if the image folder exists and if the textbox "Raster" includes a valid integral value of at least 1, otherwise it is set to 1.
        */    
        bool checkInput() {
            if (!Directory.Exists(imageFolderPath.Text)) {
            	MessageBox.Show(language.GetTranslation("messageBoxImagesFolderNotFound"), language.GetTranslation("messageBoxFolderNotFound"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            else {
                try {
                    // Parsed in base 10; for example, "0" or "-4" becomes "1".
                    int i = Convert.ToInt32(Raster.Text, 10);
                    if (i < 1) {
                      Raster.Text = "1";
                    }
                }
                catch {
                     // An empty box from an unchecked grid makes the parse throw, so it ends up
                     // here as "1", which the next load reads as grid off.
                     Raster.Text = "1";
                }
                
                return true;
            }
        }


        void browseFolder_Click(object sender, System.EventArgs e) {
		FolderBrowserDialog folderDlg = new FolderBrowserDialog();
		folderDlg.ShowNewFolderButton = false;


		if (folderDlg.ShowDialog() == DialogResult.OK) {
            imageFolderPath.Text = folderDlg.SelectedPath;
		}
		// The dialog is disposed whether or not a folder was chosen.
		folderDlg.Dispose();
        }
    }
}
