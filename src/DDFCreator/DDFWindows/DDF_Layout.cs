/*
 * Lets the user edit the height and width attributes of the document's form element. Load copies
 * both values into the boxes. OK checks them with checkTextBoxes, and only if they pass writes
 * them back, calls refresh on the document helper, marks it changed and closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DDFCreator.Utils;

namespace DDFCreator.DDFWindows
{
	/// <summary>
	/// Zusammenfassung für DDF_Layout.
	/// </summary>
	public class DDF_Layout : System.Windows.Forms.Form
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private XMLUtil ddf;
		private System.Windows.Forms.Button buttonAbbrechen;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.GroupBox groupBoxSize;
		private System.Windows.Forms.TextBox textBoxWidth;
		private System.Windows.Forms.Label labelWidth;
		private System.Windows.Forms.TextBox textBoxHeight;
		private System.Windows.Forms.Label labelHeight;
		public System.Windows.Forms.ToolTip toolTip1;
		private MultiLanguageHelper language;
		private System.ComponentModel.IContainer components;

		public DDF_Layout(XMLUtil newDDF, MultiLanguageHelper newLanguage)
		{
			ddf = newDDF;
			language = newLanguage;
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode kann nicht mit dem Code-Editor geändert werden.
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
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBoxSize.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonAbbrechen
			// 
			this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAbbrechen.Location = new System.Drawing.Point(56, 176);
			this.buttonAbbrechen.Name = "buttonAbbrechen";
			this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
			this.buttonAbbrechen.TabIndex = 13;
			this.buttonAbbrechen.Text = "controlCancel";
			this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(56, 120);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(120, 32);
			this.buttonOK.TabIndex = 12;
			this.buttonOK.Text = "controlOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// groupBoxSize
			// 
			this.groupBoxSize.Controls.Add(this.textBoxWidth);
			this.groupBoxSize.Controls.Add(this.labelWidth);
			this.groupBoxSize.Controls.Add(this.textBoxHeight);
			this.groupBoxSize.Controls.Add(this.labelHeight);
			this.groupBoxSize.Location = new System.Drawing.Point(24, 16);
			this.groupBoxSize.Name = "groupBoxSize";
			this.groupBoxSize.Size = new System.Drawing.Size(184, 72);
			this.groupBoxSize.TabIndex = 11;
			this.groupBoxSize.TabStop = false;
			this.groupBoxSize.Text = "groupBoxSize";
			// 
			// textBoxWidth
			// 
			this.textBoxWidth.Location = new System.Drawing.Point(72, 40);
			this.textBoxWidth.Name = "textBoxWidth";
			this.textBoxWidth.Size = new System.Drawing.Size(88, 20);
			this.textBoxWidth.TabIndex = 3;
			this.textBoxWidth.Text = "";
			// 
			// labelWidth
			// 
			this.labelWidth.Location = new System.Drawing.Point(8, 42);
			this.labelWidth.Name = "labelWidth";
			this.labelWidth.Size = new System.Drawing.Size(40, 16);
			this.labelWidth.TabIndex = 2;
			this.labelWidth.Text = "width";
			// 
			// textBoxHeight
			// 
			this.textBoxHeight.Location = new System.Drawing.Point(72, 13);
			this.textBoxHeight.Name = "textBoxHeight";
			this.textBoxHeight.Size = new System.Drawing.Size(88, 20);
			this.textBoxHeight.TabIndex = 1;
			this.textBoxHeight.Text = "";
			// 
			// labelHeight
			// 
			this.labelHeight.Location = new System.Drawing.Point(8, 16);
			this.labelHeight.Name = "labelHeight";
			this.labelHeight.Size = new System.Drawing.Size(40, 16);
			this.labelHeight.TabIndex = 0;
			this.labelHeight.Text = "height";
			// 
			// DDF_Layout
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(232, 246);
			this.Controls.Add(this.buttonAbbrechen);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxSize);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "DDF_Layout";
			this.Text = "menuLayout";
			this.Load += new System.EventHandler(this.DDF_Layout_Load);
			this.groupBoxSize.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonAbbrechen_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void DDF_Layout_Load(object sender, System.EventArgs e)
		{
			// Expects a form element carrying both height and width attributes.
			this.textBoxHeight.Text = ddf.getNode("form").Attributes["height"].InnerText;
			this.textBoxWidth.Text = ddf.getNode("form").Attributes["width"].InnerText;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// When the check fails, the dialog stays open with the user's input so it can be
			// corrected.
			if (checkTextBoxes())
			{
				ddf.getNode("form").Attributes["height"].InnerText = this.textBoxHeight.Text;
				ddf.getNode("form").Attributes["width"].InnerText = this.textBoxWidth.Text;
				ddf.refresh();
				ddf.isChanged = true;
				Close();
			}
		}

		private Boolean checkTextBoxes()
		{
			if (this.textBoxHeight.Text.Equals("") || this.textBoxWidth.Text.Equals(""))
			{
				MessageBox.Show(language.GetTranslation("messageBoxHeightAndWidthNotEmpty"),language.GetTranslation("wordError"),MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			else
			{
				try
				{
					// Parses in base 10; text such as "12px" or a value beyond the int range
					// throws and lands in the catch below.
					int form_height = Convert.ToInt32(this.textBoxHeight.Text,10);
					int form_width = Convert.ToInt32(this.textBoxWidth.Text,10);
					// Zero passes and only negatives are rejected. For example, "-3" gives this
					// warning, while "0" is accepted.
					if (form_height < 0 || form_width < 0)
					{
						MessageBox.Show(language.GetTranslation("messageBoxInputSmallerThan0"),language.GetTranslation("wordError"),MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
				}
				catch
				{
					MessageBox.Show(language.GetTranslation("messageBoxCorrectNumbers"),language.GetTranslation("wordError"),MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return false;
				}
				return true;
			}
		}
	}
}
