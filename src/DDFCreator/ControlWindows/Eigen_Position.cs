/*
 * Shows a fixed dialog that edits the height, width, left and top attributes of a single XML node.
 * On load, each text box is filled from the attribute named by getNameByTextBox. On OK, checkInput
 * requires all four values to be integers, and each attribute is then set, added or removed to
 * match its box. Finally the shared document is refreshed and marked changed, and the dialog
 * closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using DDFCreator.Utils;
namespace DDFCreator.ControlWindows
{
	public class Eigen_Position : System.Windows.Forms.Form
	{
		/// <summary>
		/// The node whose size and position attributes are edited; may be null, in which case the
		/// load handler leaves the fields blank.
		/// </summary>
		XmlNode node;
		
		XMLUtil ddf;
		MultiLanguageHelper language;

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
		
		public ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		public Eigen_Position(XmlNode newNode, XMLUtil newDDF, MultiLanguageHelper newLanguage)
		{
			node=newNode;
			ddf=newDDF;
			language=newLanguage;
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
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
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxSize.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonAbbrechen.Location = new System.Drawing.Point(48, 240);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
            this.buttonAbbrechen.TabIndex = 16;
            this.buttonAbbrechen.Text = "controlCancel";
            this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(48, 184);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(120, 32);
            this.buttonOK.TabIndex = 15;
            this.buttonOK.Text = "controlOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // groupBoxSize
            // 
            this.groupBoxSize.Controls.Add(this.textBoxTop);
            this.groupBoxSize.Controls.Add(this.labelTop);
            this.groupBoxSize.Controls.Add(this.textBoxLeft);
            this.groupBoxSize.Controls.Add(this.labelLeft);
            this.groupBoxSize.Controls.Add(this.textBoxHeight);
            this.groupBoxSize.Controls.Add(this.labelHeight);
            this.groupBoxSize.Controls.Add(this.textBoxWidth);
            this.groupBoxSize.Controls.Add(this.labelWidth);
            this.groupBoxSize.Location = new System.Drawing.Point(16, 16);
            this.groupBoxSize.Name = "groupBoxSize";
            this.groupBoxSize.Size = new System.Drawing.Size(184, 152);
            this.groupBoxSize.TabIndex = 14;
            this.groupBoxSize.TabStop = false;
            this.groupBoxSize.Text = "groupBoxPositionAndSize";
            // 
            // textBoxWidth
            // 
            this.textBoxWidth.Location = new System.Drawing.Point(72, 112);
            this.textBoxWidth.Name = "textBoxWidth";
            this.textBoxWidth.Size = new System.Drawing.Size(88, 20);
            this.textBoxWidth.TabIndex = 3;
            this.textBoxWidth.Text = "";
            // 
            // labelWidth
            // 
            this.labelWidth.Location = new System.Drawing.Point(8, 112);
            this.labelWidth.Name = "labelWidth";
            this.labelWidth.Size = new System.Drawing.Size(40, 16);
            this.labelWidth.TabIndex = 2;
            this.labelWidth.Text = "width";
            // 
            // textBoxHeight
            // 
            this.textBoxHeight.Location = new System.Drawing.Point(72, 88);
            this.textBoxHeight.Name = "textBoxHeight";
            this.textBoxHeight.Size = new System.Drawing.Size(88, 20);
            this.textBoxHeight.TabIndex = 1;
            this.textBoxHeight.Text = "";
            // 
            // labelHeight
            // 
            this.labelHeight.Location = new System.Drawing.Point(8, 88);
            this.labelHeight.Name = "labelHeight";
            this.labelHeight.Size = new System.Drawing.Size(40, 16);
            this.labelHeight.TabIndex = 0;
            this.labelHeight.Text = "height";
            // 
            // textBoxLeft
            // 
            this.textBoxLeft.Location = new System.Drawing.Point(72, 48);
            this.textBoxLeft.Name = "textBoxLeft";
            this.textBoxLeft.Size = new System.Drawing.Size(88, 20);
            this.textBoxLeft.TabIndex = 7;
            this.textBoxLeft.Text = "";
            // 
            // labelLeft
            // 
            this.labelLeft.Location = new System.Drawing.Point(8, 48);
            this.labelLeft.Name = "labelLeft";
            this.labelLeft.Size = new System.Drawing.Size(40, 16);
            this.labelLeft.TabIndex = 6;
            this.labelLeft.Text = "left";
            // 
            // textBoxTop
            // 
            this.textBoxTop.Location = new System.Drawing.Point(72, 24);
            this.textBoxTop.Name = "textBoxTop";
            this.textBoxTop.Size = new System.Drawing.Size(88, 20);
            this.textBoxTop.TabIndex = 5;
            this.textBoxTop.Text = "";
            // 
            // labelTop
            // 
            this.labelTop.Location = new System.Drawing.Point(8, 24);
            this.labelTop.Name = "labelTop";
            this.labelTop.Size = new System.Drawing.Size(40, 16);
            this.labelTop.TabIndex = 4;
            this.labelTop.Text = "top";
            // 
            // Eigen_Position
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(216, 284);
            this.Controls.Add(this.groupBoxSize);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonAbbrechen);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "Eigen_Position";
            this.Text = "positionPropertiesHeadline";
            this.Load += new System.EventHandler(this.Eigen_Position_Load);
            this.groupBoxSize.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		private void buttonAbbrechen_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Every text box on the form is inside groupBoxSize, so each one maps to one of the four
		/// attribute names.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if(checkInput())
			{
				foreach(Control tgb in this.Controls)
				{
					if(tgb is GroupBox)
					{
						
						foreach(Control tcon in tgb.Controls)
						{
							
							if(tcon is TextBox)
							{
								
								// The three branches set, delete or create the attribute. Because
								// checkInput rejects empty fields, only the set and create
								// branches run after it passes.
								if((node.Attributes[getNameByTextBox((TextBox)tcon)]!=null)&&(!tcon.Text.Equals("")))
								{
									
									node.Attributes[getNameByTextBox((TextBox)tcon)].InnerText=tcon.Text;
								}
								else if((node.Attributes[getNameByTextBox((TextBox)tcon)]!=null)&&(tcon.Text.Equals("")))
								{
									node.Attributes.RemoveNamedItem(getNameByTextBox((TextBox)tcon));
								}
								else if((node.Attributes[getNameByTextBox((TextBox)tcon)]==null)&&(!tcon.Text.Equals("")))
								{
									// A new attribute comes from ddf and is appended before its
									// text is set through the indexer.
									node.Attributes.Append(ddf.getNewAttribute(getNameByTextBox((TextBox)tcon)));
									node.Attributes[getNameByTextBox((TextBox)tcon)].InnerText=tcon.Text;
								}
								
							}
						}

					}
					
				}
				// Refresh and the changed flag follow all writes, so they happen once per OK.
				ddf.refresh();
                ddf.isChanged = true;
				this.Close();
			}
		}
		/// <summary>
		/// Boxes whose attribute is absent keep their empty initial text, which checkInput will
		/// then reject until the user fills them.
		/// </summary>
		private void fillTextBoxes()
		{
			foreach(Control tgb in this.Controls)
			{
				if(tgb is GroupBox)
				{
					foreach(Control tcon in tgb.Controls)
					{
						if(tcon is TextBox)
						{
							if(node.Attributes[getNameByTextBox((TextBox)tcon)]!=null)
							{
								tcon.Text=node.Attributes[getNameByTextBox((TextBox)tcon)].InnerText;
							}

							
						}

					}

				}
				

			}
			

		}
		/// <summary>
		/// Inverse of getNameByTextBox for the four attribute names; any other name gives null.
		/// </summary>
		private TextBox getTextBoxByName(string name)
		{
			switch(name)
			{
				case "height" :return textBoxHeight;
				case "width" : return textBoxWidth;
				case "left" : return textBoxLeft;
				case "top" : return textBoxTop;
				}
			return null;
		}
		private string getNameByTextBox(TextBox box)
		{
			if(textBoxHeight.Equals(box))
			{
				return "height";
			}
			else if(textBoxWidth.Equals(box))
			{
				return "width";
			}
			else if(textBoxLeft.Equals(box))
			{
				return "left";
			}
			else if(textBoxTop.Equals(box))
			{
				return "top";
			}
			else return null;
		}
		/// <summary>
		/// Top/left emptiness is checked before height/width, so the user sees the position message
		/// first. Then every box must parse as base-10 Int32, for example "40" passes and "4.5"
		/// fails.
		/// </summary>
		private bool checkInput()
		{
			

			if(textBoxTop.Text.Equals("")||textBoxLeft.Text.Equals(""))
			{
				MessageBox.Show(language.GetTranslation("messageBoxTopAndLeftNotEmpty"),language.GetTranslation("wordError"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}
		
			if(textBoxHeight.Text.Equals("")||textBoxWidth.Text.Equals(""))
			{
				MessageBox.Show(language.GetTranslation("messageBoxHeightAndWidthNotEmpty"),language.GetTranslation("wordError"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}
			else
			{
				foreach(Control tcon in groupBoxSize.Controls)
				{
					if((tcon is TextBox)&&!tcon.Text.Equals(""))
					{
						try
						{
							int i=Convert.ToInt32(tcon.Text,10);
						}
						catch
						{
							MessageBox.Show(language.GetTranslation("messageBoxCorrectNumbers"),language.GetTranslation("wordError"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
							return false;
						}
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Fills the boxes only when a node was supplied.
		/// </summary>
		private void Eigen_Position_Load(object sender, System.EventArgs e)
		{
			if(node!=null)
				{
					fillTextBoxes();
				}
		}
	}
}
