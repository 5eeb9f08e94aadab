/*
 * Edits the document's help text in a dialog. The constructor copies the help element's text into
 * the editor. OK writes it back, creating the element if it is missing, or removes the element
 * when the text is empty. Cancel closes without touching the document.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DDFCreator.Utils;

namespace DDFCreator.DDFWindows
{
	/// <summary>
	/// Summary description for DDF_Help.
	/// </summary>
	public class DDF_Help : System.Windows.Forms.Form
	{
		private XMLUtil ddf;
		private System.Windows.Forms.Button buttonAbbrechen;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.RichTextBox richTextBoxHelp;
		public System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components = null;

		public DDF_Help(XMLUtil newDDF)
		{
			this.ddf = newDDF;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Without a help element, the editor stays empty.
			if (this.ddf.getNode("help") != null) 
			{
				this.richTextBoxHelp.Text = this.ddf.getNode("help").InnerText;
			}
		}

		// Abbrechen
		private void buttonAbbrechen_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		// Ok - Datei wird geschrieben
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Any non-empty text, even whitespace alone, is written; empty text deletes the help
			// element instead of storing it empty.
			if (this.richTextBoxHelp.Text.Length > 0) 
			{
				if (this.ddf.getNode("help") == null)
				{
					this.ddf.getRootNode().AppendChild(this.ddf.getNewNode("help"));
				}
				this.ddf.getNode("help").InnerText = this.richTextBoxHelp.Text;
			} 
			else 
			{
				if (this.ddf.getNode("help") != null) 
				{
					this.ddf.getRootNode().RemoveChild(this.ddf.getNode("help"));
				}
			}
			this.ddf.isChanged = true;
			Close();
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonAbbrechen = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.richTextBoxHelp = new System.Windows.Forms.RichTextBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// buttonAbbrechen
			// 
			this.buttonAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAbbrechen.Location = new System.Drawing.Point(399, 404);
			this.buttonAbbrechen.Name = "buttonAbbrechen";
			this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
			this.buttonAbbrechen.TabIndex = 21;
			this.buttonAbbrechen.Text = "controlCancel";
			this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.Location = new System.Drawing.Point(273, 404);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(120, 32);
			this.buttonOK.TabIndex = 20;
			this.buttonOK.Text = "controlOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// richTextBoxHelp
			// 
			this.richTextBoxHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBoxHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.richTextBoxHelp.Location = new System.Drawing.Point(12, 12);
			this.richTextBoxHelp.Name = "richTextBoxHelp";
			this.richTextBoxHelp.Size = new System.Drawing.Size(507, 386);
			this.richTextBoxHelp.TabIndex = 19;
			this.richTextBoxHelp.Text = "";
			// 
			// DDF_Help
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(531, 448);
			this.Controls.Add(this.buttonAbbrechen);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.richTextBoxHelp);
			this.Name = "DDF_Help";
			this.Text = "menuDDFHelp";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
