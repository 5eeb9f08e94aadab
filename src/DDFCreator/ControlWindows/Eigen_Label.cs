using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DDFCreator.Utils;

namespace DDFCreator.ControlWindows
{
    /// <summary>
    /// Dialog for editing a label: its caption and position.
    /// </summary>
    public class Eigen_Label : Form
    {
        private XmlNode node;			// label
        private XMLUtil ddf;			// full definition
        private MultiLanguageHelper language;		// translations
        private System.Windows.Forms.Button buttonAbbrechen;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TextBox textBoxLabel;
        private System.Windows.Forms.GroupBox groupBoxSize;
        private System.Windows.Forms.TextBox textBoxLeft;
        private System.Windows.Forms.Label labelLeft;
        private System.Windows.Forms.TextBox textBoxTop;
        private System.Windows.Forms.Label labelTop;
        private System.Windows.Forms.Label labelCaption;
        /// <summary>
        /// Global tooltip for the dialog.
        /// </summary>
        public ToolTip toolTip1;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Create the dialog for a label.
        /// </summary>
        /// <param name="newNode"> the node of the label </param>
        /// <param name="newDDF"> the complete definition </param>
        /// <param name="newLanguage"> the translations object </param>
        public Eigen_Label(XmlNode newNode, XMLUtil newDDF, MultiLanguageHelper newLanguage)
        {
            node = newNode;
            ddf = newDDF;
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

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Required method for Windows Forms designer support - do not edit.
        /// the methode content should not be changed with the source code editor
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonAbbrechen = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.textBoxLabel = new System.Windows.Forms.TextBox();
            this.groupBoxSize = new System.Windows.Forms.GroupBox();
            this.textBoxLeft = new System.Windows.Forms.TextBox();
            this.labelLeft = new System.Windows.Forms.Label();
            this.textBoxTop = new System.Windows.Forms.TextBox();
            this.labelTop = new System.Windows.Forms.Label();
            this.labelCaption = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
            this.groupBoxSize.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonAbbrechen.Location = new System.Drawing.Point( 120, 152 );
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new System.Drawing.Size( 74, 27 );
            this.buttonAbbrechen.TabIndex = 14;
            this.buttonAbbrechen.Text = "controlCancel";
            this.buttonAbbrechen.Click += new System.EventHandler( this.buttonAbbrechen_Click );
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point( 24, 152 );
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size( 74, 27 );
            this.buttonOK.TabIndex = 13;
            this.buttonOK.Text = "controlOK";
            this.buttonOK.Click += new System.EventHandler( this.buttonOK_Click );
            // 
            // textBoxLabel
            // 
            this.textBoxLabel.Location = new System.Drawing.Point( 24, 112 );
            this.textBoxLabel.Name = "textBoxLabel";
            this.textBoxLabel.Size = new System.Drawing.Size( 176, 20 );
            this.textBoxLabel.TabIndex = 15;
            this.textBoxLabel.Text = "";
            // 
            // groupBoxSize
            // 
            this.groupBoxSize.Controls.Add( this.textBoxTop );
            this.groupBoxSize.Controls.Add( this.labelTop );
            this.groupBoxSize.Controls.Add( this.textBoxLeft );
            this.groupBoxSize.Controls.Add( this.labelLeft );
            this.groupBoxSize.Location = new System.Drawing.Point( 16, 8 );
            this.groupBoxSize.Name = "groupBoxSize";
            this.groupBoxSize.Size = new System.Drawing.Size( 184, 77 );
            this.groupBoxSize.TabIndex = 16;
            this.groupBoxSize.TabStop = false;
            this.groupBoxSize.Text = "groupBoxPosition";
            // 
            // textBoxLeft
            // 
            this.textBoxLeft.Location = new System.Drawing.Point( 72, 48 );
            this.textBoxLeft.Name = "textBoxLeft";
            this.textBoxLeft.Size = new System.Drawing.Size( 88, 20 );
            this.textBoxLeft.TabIndex = 7;
            this.textBoxLeft.Text = "";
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
            this.textBoxTop.Text = "";
            // 
            // labelTop
            // 
            this.labelTop.Location = new System.Drawing.Point( 8, 24 );
            this.labelTop.Name = "labelTop";
            this.labelTop.Size = new System.Drawing.Size( 40, 16 );
            this.labelTop.TabIndex = 4;
            this.labelTop.Text = "top";
            // 
            // labelCaption
            // 
            this.labelCaption.Location = new System.Drawing.Point( 24, 91 );
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size( 48, 16 );
            this.labelCaption.TabIndex = 17;
            this.labelCaption.Text = "caption";
            // 
            // Eigen_Label
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            this.ClientSize = new System.Drawing.Size( 224, 190 );
            this.Controls.Add( this.labelCaption );
            this.Controls.Add( this.textBoxLabel );
            this.Controls.Add( this.groupBoxSize );
            this.Controls.Add( this.buttonOK );
            this.Controls.Add( this.buttonAbbrechen );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "Eigen_Label";
            this.Text = "labelPropertiesHeadline";
            this.Load += new System.EventHandler( this.Eigen_Label_Load );
            this.groupBoxSize.ResumeLayout( false );
            this.ResumeLayout( false );

        }
        #endregion

        /// <summary>
        /// Fill the fields after the dialog is loaded with the values from node.
        /// </summary>
        private void Eigen_Label_Load(object sender, EventArgs e)
        {
            textBoxLabel.Text = node.Attributes["caption"].InnerText;
            textBoxLeft.Text = node.Attributes["left"].InnerText;
            textBoxTop.Text = node.Attributes["top"].InnerText;
        }

        /// <summary>
        /// Close the dialog.
        /// </summary>
        private void buttonAbbrechen_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Save the changes to node and close the dialog.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (checkInput())
            {
                node.Attributes["caption"].InnerText = textBoxLabel.Text;
                node.Attributes["left"].InnerText = textBoxLeft.Text;
                node.Attributes["top"].InnerText = textBoxTop.Text;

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
            if (textBoxLabel.Text.Equals( "" ) || textBoxLeft.Text.Equals( "" ) || textBoxTop.Text.Equals( "" ))
            {
                MessageBox.Show(language.GetTranslation( "messageBoxUnfilledFields" ), language.GetTranslation( "wordError" ), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            else
            {
                try
                {
                    int value = Convert.ToInt32( textBoxLeft.Text, 10 );
                    value = Convert.ToInt32( textBoxTop.Text, 10 );
                }
                catch (Exception)
                {
                    MessageBox.Show(language.GetTranslation("messageBoxCorrectNumbers"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            }
            return true;
        } // end checkInput
    } // end class Eigen_Label
} // end namespace DDFCreator.ControlWindows
