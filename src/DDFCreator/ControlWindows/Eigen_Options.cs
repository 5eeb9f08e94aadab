/*
 * Shows a fixed dialog for editing the XML attributes of an option node and of its parent node.
 * The constructor stores both nodes. On load, each text box is filled from the attribute whose
 * name getNameByTextBox gives for it. On OK, checkInput validates the input. Then each text box
 * sets, adds or removes its attribute on the node tied to its group box, the shared document is
 * refreshed and marked changed, and the dialog closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using DDFCreator.Utils;
namespace DDFCreator.ControlWindows
{
	public class Eigen_Options : System.Windows.Forms.Form
	{
		/// <summary>
		/// The node being read or written for the current group box; fillTextBoxes and
		/// buttonOK_Click reassign it per group box before touching any text box.
		/// </summary>
		XmlNode node;
	
		/// <summary>
		/// The node passed in; the right-hand group boxes (groupBoxSize2, groupBoxAttributesOption)
		/// edit it.
		/// </summary>
		XmlNode OptionNode;
		/// <summary>
		/// Parent of OptionNode, taken in the constructor; the left-hand group boxes (groupBoxSize,
		/// groupBoxAttributesOptions) edit it.
		/// </summary>
		XmlNode OptionsNode;
		
		XMLUtil ddf;
		MultiLanguageHelper language;

		private System.Windows.Forms.GroupBox groupBoxSize;
		private System.Windows.Forms.TextBox textBoxLeft;
		private System.Windows.Forms.Label labelLeft;
		private System.Windows.Forms.TextBox textBoxTop;
		private System.Windows.Forms.Label labelTop;
		private System.Windows.Forms.GroupBox groupBoxSize2;
		private System.Windows.Forms.TextBox textBoxLeft2;
		private System.Windows.Forms.Label labelLeft2;
		private System.Windows.Forms.TextBox textBoxTop2;
		private System.Windows.Forms.Label labelTop2;
		private TextBox textBoxName;
		private Label labelName;
		private TextBox textBoxAction;
		private Label labelAction;
		private TextBox textBoxChannel;
		private Label labelChannel;
		private Button buttonAbbrechen;
		private Button buttonOK;
		private GroupBox groupBoxAttributesOptions;
		private GroupBox groupBoxAttributesOption;
		private TextBox textBoxCaption;
		private Label labelCaption;
		private TextBox textBoxValue;
		private Label labelValue;
		public ToolTip toolTip1;
		private System.ComponentModel.IContainer components;

		public Eigen_Options(XmlNode newNode, XMLUtil newDDF, MultiLanguageHelper newLanguage)
		{
			
			OptionNode=newNode;
			// ParentNode is read right away, so newNode must not be null here, even though the
			// load handler also checks for null.
			OptionsNode=newNode.ParentNode;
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
            this.groupBoxSize = new System.Windows.Forms.GroupBox();
            this.textBoxLeft = new System.Windows.Forms.TextBox();
            this.labelLeft = new System.Windows.Forms.Label();
            this.textBoxTop = new System.Windows.Forms.TextBox();
            this.labelTop = new System.Windows.Forms.Label();
            this.groupBoxSize2 = new System.Windows.Forms.GroupBox();
            this.textBoxLeft2 = new System.Windows.Forms.TextBox();
            this.labelLeft2 = new System.Windows.Forms.Label();
            this.textBoxTop2 = new System.Windows.Forms.TextBox();
            this.labelTop2 = new System.Windows.Forms.Label();
            this.groupBoxAttributesOptions = new System.Windows.Forms.GroupBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxAction = new System.Windows.Forms.TextBox();
            this.labelAction = new System.Windows.Forms.Label();
            this.textBoxChannel = new System.Windows.Forms.TextBox();
            this.labelChannel = new System.Windows.Forms.Label();
            this.buttonAbbrechen = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBoxAttributesOption = new System.Windows.Forms.GroupBox();
            this.textBoxValue = new System.Windows.Forms.TextBox();
            this.labelValue = new System.Windows.Forms.Label();
            this.textBoxCaption = new System.Windows.Forms.TextBox();
            this.labelCaption = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxSize.SuspendLayout();
            this.groupBoxSize2.SuspendLayout();
            this.groupBoxAttributesOptions.SuspendLayout();
            this.groupBoxAttributesOption.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSize
            // 
            this.groupBoxSize.Controls.Add(this.textBoxTop);
            this.groupBoxSize.Controls.Add(this.labelTop);
            this.groupBoxSize.Controls.Add(this.textBoxLeft);
            this.groupBoxSize.Controls.Add(this.labelLeft);
            this.groupBoxSize.Location = new System.Drawing.Point(16, 16);
            this.groupBoxSize.Name = "groupBoxSize";
            this.groupBoxSize.Size = new System.Drawing.Size(184, 77);
            this.groupBoxSize.TabIndex = 17;
            this.groupBoxSize.TabStop = false;
            this.groupBoxSize.Text = "groupBoxPositionOptions";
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
            // groupBoxSize2
            // 
            this.groupBoxSize2.Controls.Add(this.textBoxTop2);
            this.groupBoxSize2.Controls.Add(this.labelTop2);
            this.groupBoxSize2.Controls.Add(this.textBoxLeft2);
            this.groupBoxSize2.Controls.Add(this.labelLeft2);
            this.groupBoxSize2.Location = new System.Drawing.Point(216, 16);
            this.groupBoxSize2.Name = "groupBoxSize2";
            this.groupBoxSize2.Size = new System.Drawing.Size(184, 77);
            this.groupBoxSize2.TabIndex = 17;
            this.groupBoxSize2.TabStop = false;
            this.groupBoxSize2.Text = "groupBoxPositionOption";
            // 
            // textBoxLeft2
            // 
            this.textBoxLeft2.Location = new System.Drawing.Point(72, 48);
            this.textBoxLeft2.Name = "textBoxLeft2";
            this.textBoxLeft2.Size = new System.Drawing.Size(88, 20);
            this.textBoxLeft2.TabIndex = 7;
            this.textBoxLeft2.Text = "";
            // 
            // labelLeft2
            // 
            this.labelLeft2.Location = new System.Drawing.Point(8, 48);
            this.labelLeft2.Name = "labelLeft2";
            this.labelLeft2.Size = new System.Drawing.Size(40, 16);
            this.labelLeft2.TabIndex = 6;
            this.labelLeft2.Text = "left";
            // 
            // textBoxTop2
            // 
            this.textBoxTop2.Location = new System.Drawing.Point(72, 24);
            this.textBoxTop2.Name = "textBoxTop2";
            this.textBoxTop2.Size = new System.Drawing.Size(88, 20);
            this.textBoxTop2.TabIndex = 5;
            this.textBoxTop2.Text = "";
            // 
            // labelTop2
            // 
            this.labelTop2.Location = new System.Drawing.Point(8, 24);
            this.labelTop2.Name = "labelTop2";
            this.labelTop2.Size = new System.Drawing.Size(40, 16);
            this.labelTop2.TabIndex = 4;
            this.labelTop2.Text = "top";
            // 
            // groupBoxAttributesOptions
            // 
            this.groupBoxAttributesOptions.Controls.Add(this.textBoxChannel);
            this.groupBoxAttributesOptions.Controls.Add(this.labelChannel);
            this.groupBoxAttributesOptions.Controls.Add(this.textBoxAction);
            this.groupBoxAttributesOptions.Controls.Add(this.labelAction);
            this.groupBoxAttributesOptions.Controls.Add(this.textBoxName);
            this.groupBoxAttributesOptions.Controls.Add(this.labelName);
            this.groupBoxAttributesOptions.Location = new System.Drawing.Point(16, 104);
            this.groupBoxAttributesOptions.Name = "groupBoxAttributesOptions";
            this.groupBoxAttributesOptions.Size = new System.Drawing.Size(184, 104);
            this.groupBoxAttributesOptions.TabIndex = 18;
            this.groupBoxAttributesOptions.TabStop = false;
            this.groupBoxAttributesOptions.Text = "groupBoxAttributesOptions";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(72, 72);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(104, 20);
            this.textBoxName.TabIndex = 7;
            this.textBoxName.Text = "";
            // 
            // labelName
            // 
            this.labelName.Location = new System.Drawing.Point(8, 72);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(48, 16);
            this.labelName.TabIndex = 6;
            this.labelName.Text = "name";
            // 
            // textBoxAction
            // 
            this.textBoxAction.Location = new System.Drawing.Point(72, 43);
            this.textBoxAction.Name = "textBoxAction";
            this.textBoxAction.Size = new System.Drawing.Size(104, 20);
            this.textBoxAction.TabIndex = 5;
            this.textBoxAction.Text = "";
            // 
            // labelAction
            // 
            this.labelAction.Location = new System.Drawing.Point(8, 42);
            this.labelAction.Name = "labelAction";
            this.labelAction.Size = new System.Drawing.Size(48, 16);
            this.labelAction.TabIndex = 4;
            this.labelAction.Text = "action";
            // 
            // textBoxChannel
            // 
            this.textBoxChannel.Location = new System.Drawing.Point(72, 16);
            this.textBoxChannel.Name = "textBoxChannel";
            this.textBoxChannel.Size = new System.Drawing.Size(104, 20);
            this.textBoxChannel.TabIndex = 3;
            this.textBoxChannel.Text = "";
            // 
            // labelChannel
            // 
            this.labelChannel.Location = new System.Drawing.Point(8, 16);
            this.labelChannel.Name = "labelChannel";
            this.labelChannel.Size = new System.Drawing.Size(48, 16);
            this.labelChannel.TabIndex = 2;
            this.labelChannel.Text = "channel";
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonAbbrechen.Location = new System.Drawing.Point(232, 224);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
            this.buttonAbbrechen.TabIndex = 20;
            this.buttonAbbrechen.Text = "controlCancel";
            this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(72, 224);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(120, 32);
            this.buttonOK.TabIndex = 19;
            this.buttonOK.Text = "controlOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // groupBoxAttributesOption
            // 
            this.groupBoxAttributesOption.Controls.Add(this.textBoxCaption);
            this.groupBoxAttributesOption.Controls.Add(this.labelCaption);
            this.groupBoxAttributesOption.Controls.Add(this.textBoxValue);
            this.groupBoxAttributesOption.Controls.Add(this.labelValue);
            this.groupBoxAttributesOption.Location = new System.Drawing.Point(216, 104);
            this.groupBoxAttributesOption.Name = "groupBoxAttributesOption";
            this.groupBoxAttributesOption.Size = new System.Drawing.Size(184, 72);
            this.groupBoxAttributesOption.TabIndex = 19;
            this.groupBoxAttributesOption.TabStop = false;
            this.groupBoxAttributesOption.Text = "groupBoxAttributesOption";
            // 
            // textBoxValue
            // 
            this.textBoxValue.Location = new System.Drawing.Point(72, 43);
            this.textBoxValue.Name = "textBoxValue";
            this.textBoxValue.Size = new System.Drawing.Size(88, 20);
            this.textBoxValue.TabIndex = 5;
            this.textBoxValue.Text = "";
            // 
            // labelValue
            // 
            this.labelValue.Location = new System.Drawing.Point(8, 42);
            this.labelValue.Name = "labelValue";
            this.labelValue.Size = new System.Drawing.Size(48, 16);
            this.labelValue.TabIndex = 4;
            this.labelValue.Text = "value";
            // 
            // textBoxCaption
            // 
            this.textBoxCaption.Location = new System.Drawing.Point(72, 16);
            this.textBoxCaption.Name = "textBoxCaption";
            this.textBoxCaption.Size = new System.Drawing.Size(88, 20);
            this.textBoxCaption.TabIndex = 3;
            this.textBoxCaption.Text = "";
            // 
            // labelCaption
            // 
            this.labelCaption.Location = new System.Drawing.Point(8, 16);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(48, 16);
            this.labelCaption.TabIndex = 2;
            this.labelCaption.Text = "caption";
            // 
            // Eigen_Options
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(416, 270);
            this.Controls.Add(this.buttonAbbrechen);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxAttributesOptions);
            this.Controls.Add(this.groupBoxSize);
            this.Controls.Add(this.groupBoxSize2);
            this.Controls.Add(this.groupBoxAttributesOption);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "Eigen_Options";
            this.Text = "optionsPropertiesHeadline";
            this.Load += new System.EventHandler(this.Eigen_Options_Load);
            this.groupBoxSize.ResumeLayout(false);
            this.groupBoxSize2.ResumeLayout(false);
            this.groupBoxAttributesOptions.ResumeLayout(false);
            this.groupBoxAttributesOption.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		/// <summary>
		/// Writes the text boxes back as attributes only after checkInput passes; on failure the
		/// dialog stays open with the user's input.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if(checkInput())
			{
				foreach(Control tgb in this.Controls)
				{
					if(tgb is GroupBox)
					{
						// Choose the target node by group box, so the top and left boxes of the
						// two size groups write the same attribute names to different nodes.
						if(tgb.Equals(groupBoxAttributesOption)||tgb.Equals(groupBoxSize2))
						{
							node=OptionNode;
						}
						else if(tgb.Equals(groupBoxAttributesOptions)||tgb.Equals(groupBoxSize))
						{
							node=OptionsNode;
						}
						foreach(Control tcon in tgb.Controls)
						{
							if(tcon is TextBox)
							{
								// Non-empty text overwrites an existing attribute, and empty text
								// deletes it. For example, clearing textBoxAction removes "action"
								// from OptionsNode.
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
									// A missing attribute is created through ddf and appended
									// first, so the following indexer lookup finds it before its
									// text is set.
									node.Attributes.Append(ddf.getNewAttribute(getNameByTextBox((TextBox)tcon)));
									node.Attributes[getNameByTextBox((TextBox)tcon)].InnerText=tcon.Text;
								}
								
							}
						}

					}
					
				}
				// Runs once after all group boxes are written, then flags the document as modified
				// before closing.
				ddf.refresh();
                ddf.isChanged = true;
				this.Close();
			}
		}
		/// <summary>
		/// Mirrors the node selection in buttonOK_Click; attributes that are absent leave their box
		/// at the empty text set in InitializeComponent.
		/// </summary>
		private void fillTextBoxes()
		{
			foreach(Control tgb in this.Controls)
			{
				if(tgb is GroupBox)
				{
					if(tgb.Equals(groupBoxAttributesOption)||tgb.Equals(groupBoxSize2))
					{
						node=OptionNode;
					}
					else if(tgb.Equals(groupBoxAttributesOptions)||tgb.Equals(groupBoxSize))
					{
						node=OptionsNode;
					}
					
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
		/// Maps a text box to its attribute name. textBoxLeft/textBoxLeft2 both give "left" and
		/// textBoxTop/textBoxTop2 both give "top"; which node receives them depends on the
		/// enclosing group box.
		/// </summary>
		private string getNameByTextBox(TextBox box)
		{
			if(textBoxName.Equals(box))
			{
				return "name";
			}
			else if(textBoxAction.Equals(box))
			{
				return "action";
			}
			else if(textBoxCaption.Equals(box))
			{
				return "caption";
			}
			else if(textBoxLeft.Equals(box)||textBoxLeft2.Equals(box))
			{
				return "left";
			}
			else if(textBoxTop.Equals(box)||textBoxTop2.Equals(box))
			{
				return "top";
			}
			else if(textBoxValue.Equals(box))
			{
				return "value";
			}
			else if(textBoxChannel.Equals(box))
			{
				return "channel";
			}
		
			else return null;
		}
		/// <summary>
		/// Rules: all four top/left boxes and the caption must be non-empty, and the size boxes
		/// must parse as base-10 Int32. Name, action, channel and value may be empty, which removes
		/// those attributes.
		/// </summary>
		private bool checkInput()
		{
			

			if(textBoxTop.Text.Equals("")||textBoxLeft.Text.Equals("")||textBoxLeft2.Text.Equals("")||textBoxTop2.Text.Equals(""))
			{
				MessageBox.Show(language.GetTranslation("messageBoxTopAndLeftNotEmpty"),language.GetTranslation("wordError"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}
		
			if(textBoxCaption.Text.Equals(""))
			{
				MessageBox.Show(language.GetTranslation("messageBoxCaptionNotEmpty"),language.GetTranslation("wordError"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}
			else
			{
				foreach(object o in groupBoxSize.Controls)
				{
					Control tcon=(Control)o;
					if((tcon is TextBox)&&!tcon.Text.Equals(""))
					{
						try
						{
							// Only the parse matters; "12" passes, while "12a" or a value beyond
							// Int32 range throws and is reported.
							int i=Convert.ToInt32(tcon.Text,10);
						}
						catch
						{
							MessageBox.Show(language.GetTranslation("messageBoxCorrectNumbers"),language.GetTranslation("wordError"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
							return false;
						}
					}
				}
				foreach(object o in groupBoxSize2.Controls)
				{
					Control tcon=(Control)o;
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

		private void buttonAbbrechen_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void Eigen_Options_Load(object sender, System.EventArgs e)
		{
			// Fills the boxes only when both nodes exist; otherwise the form opens with empty
			// fields.
			if(OptionNode!=null&&OptionsNode!=null)
			{
				fillTextBoxes();
			}
		}
	}
}
