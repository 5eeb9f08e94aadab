using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace DDFCreator.ControlWindows
{
    /// <summary>
    /// Dialog for editing an image of a device.
    /// </summary>
    public class Eigen_Deviceimage : System.Windows.Forms.Form
    {
        private DDFCreator.Utils.XMLUtil ddf;	// complete definition
        private DDFCreator.Controls.Deviceimage control;	// the component
        private DDFCreator.Utils.MultiLanguageHelper language;	// translations
        private DDFCreator.Utils.SettingsSaveHelper save;	// user settings
        private System.Windows.Forms.Button buttonAbbrechen;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.GroupBox groupBoxSize;
        private System.Windows.Forms.TextBox textBoxWidth;
        private System.Windows.Forms.Label labelWidth;
        private System.Windows.Forms.TextBox textBoxHeight;
        private System.Windows.Forms.Label labelHeight;
        private System.Windows.Forms.TextBox textBoxLeft;
        private System.Windows.Forms.Label labelLeft;
        private System.Windows.Forms.TextBox textBoxTop;
        private System.Windows.Forms.Label labelTop;
        /// <summary>
        /// Global tooltip for the dialog.
        /// </summary>
        public System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox pictureBoxImage;
        private System.Windows.Forms.Label labelFilename;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Create the dialog for a device image.
        /// </summary>
        /// <param name="newControl"> the component the image belongs to </param>
        /// <param name="newDDF"> the whole definition </param>
        /// <param name="newSave"> the user setting object </param>
        /// <param name="newLanguage"> the translations object </param>
        public Eigen_Deviceimage(DDFCreator.Controls.Deviceimage newControl, DDFCreator.Utils.XMLUtil newDDF, DDFCreator.Utils.SettingsSaveHelper newSave, DDFCreator.Utils.MultiLanguageHelper newLanguage)
        {
            control = newControl;
            ddf = newDDF;
            save = newSave;
            language = newLanguage;

            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Windows Forms designer support - do not edit.
        /// the methode content should not be changed with the source code editor
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonAbbrechen = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBoxSize = new System.Windows.Forms.GroupBox();
            this.textBoxWidth = new System.Windows.Forms.TextBox();
            this.labelWidth = new System.Windows.Forms.Label();
            this.textBoxHeight = new System.Windows.Forms.TextBox();
            this.labelHeight = new System.Windows.Forms.Label();
            this.textBoxLeft = new System.Windows.Forms.TextBox();
            this.labelLeft = new System.Windows.Forms.Label();
            this.textBoxTop = new System.Windows.Forms.TextBox();
            this.labelTop = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
            this.pictureBoxImage = new System.Windows.Forms.PictureBox();
            this.labelFilename = new System.Windows.Forms.Label();
            this.groupBoxSize.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.pictureBoxImage ) ).BeginInit();
            this.SuspendLayout();
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonAbbrechen.Location = new System.Drawing.Point( 14, 133 );
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new System.Drawing.Size( 120, 32 );
            this.buttonAbbrechen.TabIndex = 16;
            this.buttonAbbrechen.Text = "controlCancel";
            this.buttonAbbrechen.Click += new System.EventHandler( this.buttonAbbrechen_Click );
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point( 14, 97 );
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size( 120, 32 );
            this.buttonOK.TabIndex = 15;
            this.buttonOK.Text = "controlOK";
            this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // groupBoxSize
            // 
            this.groupBoxSize.Controls.Add( this.textBoxTop );
            this.groupBoxSize.Controls.Add( this.labelTop );
            this.groupBoxSize.Controls.Add( this.textBoxLeft );
            this.groupBoxSize.Controls.Add( this.labelLeft );
            this.groupBoxSize.Controls.Add( this.textBoxHeight );
            this.groupBoxSize.Controls.Add( this.labelHeight );
            this.groupBoxSize.Controls.Add( this.textBoxWidth );
            this.groupBoxSize.Controls.Add( this.labelWidth );
            this.groupBoxSize.Location = new System.Drawing.Point( 150, 12 );
            this.groupBoxSize.Name = "groupBoxSize";
            this.groupBoxSize.Size = new System.Drawing.Size( 184, 152 );
            this.groupBoxSize.TabIndex = 17;
            this.groupBoxSize.TabStop = false;
            this.groupBoxSize.Text = "groupBoxPositionAndSize";
            // 
            // textBoxWidth
            // 
            this.textBoxWidth.Location = new System.Drawing.Point( 72, 112 );
            this.textBoxWidth.Name = "textBoxWidth";
            this.textBoxWidth.Size = new System.Drawing.Size( 88, 20 );
            this.textBoxWidth.TabIndex = 3;
            // 
            // labelWidth
            // 
            this.labelWidth.Location = new System.Drawing.Point( 8, 112 );
            this.labelWidth.Name = "labelWidth";
            this.labelWidth.Size = new System.Drawing.Size( 40, 16 );
            this.labelWidth.TabIndex = 2;
            this.labelWidth.Text = "width";
            // 
            // textBoxHeight
            // 
            this.textBoxHeight.Location = new System.Drawing.Point( 72, 88 );
            this.textBoxHeight.Name = "textBoxHeight";
            this.textBoxHeight.Size = new System.Drawing.Size( 88, 20 );
            this.textBoxHeight.TabIndex = 1;
            // 
            // labelHeight
            // 
            this.labelHeight.Location = new System.Drawing.Point( 8, 88 );
            this.labelHeight.Name = "labelHeight";
            this.labelHeight.Size = new System.Drawing.Size( 40, 16 );
            this.labelHeight.TabIndex = 0;
            this.labelHeight.Text = "height";
            // 
            // textBoxLeft
            // 
            this.textBoxLeft.Location = new System.Drawing.Point( 72, 48 );
            this.textBoxLeft.Name = "textBoxLeft";
            this.textBoxLeft.Size = new System.Drawing.Size( 88, 20 );
            this.textBoxLeft.TabIndex = 7;
            // 
            // labelLeft
            // 
            this.labelLeft.Location = new System.Drawing.Point( 8, 48 );
            this.labelLeft.Name = "labelLeft";
            this.labelLeft.Size = new System.Drawing.Size( 40, 16 );
            this.labelLeft.TabIndex = 6;
            this.labelLeft.Text = "left";
            // 
            // textBoxTop
            // 
            this.textBoxTop.Location = new System.Drawing.Point( 72, 24 );
            this.textBoxTop.Name = "textBoxTop";
            this.textBoxTop.Size = new System.Drawing.Size( 88, 20 );
            this.textBoxTop.TabIndex = 5;
            // 
            // labelTop
            // 
            this.labelTop.Location = new System.Drawing.Point( 8, 24 );
            this.labelTop.Name = "labelTop";
            this.labelTop.Size = new System.Drawing.Size( 40, 16 );
            this.labelTop.TabIndex = 4;
            this.labelTop.Text = "top";
            // 
            // pictureBoxImage
            // 
            this.pictureBoxImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxImage.Location = new System.Drawing.Point( 58, 25 );
            this.pictureBoxImage.Name = "pictureBoxImage";
            this.pictureBoxImage.Size = new System.Drawing.Size( 32, 32 );
            this.pictureBoxImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxImage.TabIndex = 18;
            this.pictureBoxImage.TabStop = false;
            this.pictureBoxImage.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler( this.pictureBoxImage_Click );
            // 
            // labelFilename
            // 
            this.labelFilename.Location = new System.Drawing.Point( 5, 77 );
            this.labelFilename.Name = "labelFilename";
            this.labelFilename.Size = new System.Drawing.Size( 140, 20 );
            this.labelFilename.TabIndex = 19;
            this.labelFilename.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // Eigen_Deviceimage
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            this.ClientSize = new System.Drawing.Size( 344, 178 );
            this.Controls.Add( this.labelFilename );
            this.Controls.Add( this.pictureBoxImage );
            this.Controls.Add( this.groupBoxSize );
            this.Controls.Add( this.buttonAbbrechen );
            this.Controls.Add( this.buttonOK );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "Eigen_Deviceimage";
            this.Text = "deviceimagePropertiesHeadline";
            this.Load += new System.EventHandler( this.Eigen_Deviceimage_Load );
            this.groupBoxSize.ResumeLayout( false );
            this.groupBoxSize.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.pictureBoxImage ) ).EndInit();
            this.ResumeLayout( false );

        }
        #endregion

        /// <summary>
        /// Fill the fields after the dialog is loaded with the values from node.
        /// </summary>
        private void Eigen_Deviceimage_Load(object sender, EventArgs e)
        {
            if (ddf.getRootNode().Attributes["image"] != null)
            {
                labelFilename.Text = ddf.getRootNode().Attributes["image"].InnerText;
            }
            else
            {
                labelFilename.Text = language.GetTranslation( "stringNoImage" );
            }
            pictureBoxImage.Image = control.Image;
            foreach (Control c in groupBoxSize.Controls)
            {
                if (c is TextBox)
                {
                    if (ddf.getNode( "deviceimage" ).Attributes[getNameByTextBox( (TextBox)c )] != null)
                    {
                        c.Text = ddf.getNode( "deviceimage" ).Attributes[getNameByTextBox( (TextBox)c )].InnerText;
                    }
                }
            }
        } // end Eigen_Deviceimage_Load

        /// <summary>
        /// Close the dialog.
        /// </summary>
        private void buttonAbbrechen_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Return the XML attribute name used for implementing the field.
        /// </summary>
        /// <param name="box"> the field </param>
        /// <returns> the attribute for saving the value of the field </returns>
        private string getNameByTextBox( TextBox box )
        {
            if (textBoxTop.Equals( box ))
            {
                return "top";
            }
            else
                if (textBoxLeft.Equals( box ))
                {
                    return "left";
                }
                else
                    if (textBoxWidth.Equals( box ))
                    {
                        return "width";
                    }
                    else
                        if (textBoxHeight.Equals( box ))
                        {
                            return "height";
                        }
            return null;
        }

        /// <summary>
        /// Save the changes to node and close the dialog.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (checkInput())
            {
                // ohne Bild bekommt die Wurzel erst mit der Wahl einer Datei ihr Attribut
                if (ddf.getRootNode().Attributes["image"] == null && !labelFilename.Text.Equals( language.GetTranslation( "stringNoImage" ) ))
                {
                    ddf.getRootNode().Attributes.Append( ddf.getNewAttribute( "image" ) );
                }
                if (ddf.getRootNode().Attributes["image"] != null)
                {
                    ddf.getRootNode().Attributes["image"].InnerText = labelFilename.Text;
                }
                XmlNode tmpNode = ddf.getNode( "deviceimage" );
                foreach (Control c in groupBoxSize.Controls)
                {
                    if (c is TextBox)
                    {
                        if (tmpNode.Attributes[getNameByTextBox( (TextBox)c )] != null)
                        {
                            if (!c.Text.Equals( "" ))
                            {
                                tmpNode.Attributes[getNameByTextBox( (TextBox)c )].InnerText = c.Text;
                            }
                            else
                            {
                                tmpNode.Attributes.RemoveNamedItem( getNameByTextBox( (TextBox)c ) );
                            }
                        }
                        else
                            if (!c.Text.Equals( "" ))
                            {
                                tmpNode.Attributes.Append( ddf.getNewAttribute(getNameByTextBox( (TextBox)c )) );
                                tmpNode.Attributes[getNameByTextBox( (TextBox)c )].InnerText = c.Text;
                            }
                    }
                }
                ddf.refresh();
                ddf.isChanged = true;
                Close();
            }
        } // end buttonOK_Click

        /// <summary>
        /// Check input for validity.
        /// </summary>
        private bool checkInput()
        {
            foreach (Control c in groupBoxSize.Controls)
            {
                if (c is TextBox)
                {
                    // auch ein Feld, dessen Attribut erst entsteht, muss eine Zahl enthalten
                    if (ddf.getNode( "deviceimage" ).Attributes[getNameByTextBox( (TextBox)c )] != null || !c.Text.Equals( "" ))
                    {
                        if ((c.Equals( textBoxLeft ) || c.Equals( textBoxTop )) && (c.Text.Equals( "" )))
                        {
                            MessageBox.Show(language.GetTranslation( "messageBoxTopAndLeftNotEmpty" ), language.GetTranslation( "wordError" ), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return false;
                        }
                        if (!c.Text.Equals( "" ))
                        {
                            try
                            {
                                int value = Convert.ToInt32( c.Text, 10 );
                            }
                            catch (Exception)
                            {
                                MessageBox.Show(language.GetTranslation("messageBoxCorrectNumbers"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        } // end checkInput

        /// <summary>
        /// If the user double-clicked on the image, display a dialog for file selection.
        /// </summary>
        private void pictureBoxImage_Click(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DDFCreator.OtherWindows.PictureDialog fd = new DDFCreator.OtherWindows.PictureDialog(save.GetSetting("imageFolderPath"), labelFilename.Text, save, language);
                language.TranslateAllControlls( fd );
                if (fd.FolderFound && (fd.ShowDialog() == DialogResult.OK))
                {
                    pictureBoxImage.Image = fd.Image;
                    labelFilename.Text = fd.FileName;
                }
                fd.Dispose();
            }
        } // end pictureBoxImage_Click
    } // end class Eigen_Deviceimage
} // end namespace DDFCreator.ControlWindows
