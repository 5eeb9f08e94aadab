/*
 * Shows and edits the children of the document's information element through five text boxes, and
 * offers vendor names from vendors.xcq in the application folder as suggestions while typing. The
 * constructor loads the vendor file into root before InitializeComponent runs, because building
 * the vendor box calls DDF_Vendors_Load, which reads root. On load, fillTextBoxes copies each
 * child element's text into the box of the same name. On OK, acceptChanges writes every box back,
 * removing, updating or adding child elements.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using DDFCreator.Utils;

namespace DDFCreator.DDFWindows
{
	/// <summary>
	/// Zusammenfassung für DDF_Informationen.
	/// </summary>
	public class DDF_Informationen : System.Windows.Forms.Form
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>

		private XmlNode node;
		private XMLUtil ddf;
		/// <summary>
		/// Document element of the vendor file; DDF_Vendors_Load reads its vendor children.
		/// </summary>
		private XmlElement root = null;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxAuthor;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxVendor;
		private System.Windows.Forms.Label labelVendor;
		private XmlDocument vendors = new XmlDocument();
		private System.Windows.Forms.Button buttonAbbrechen;
		private System.Windows.Forms.Button buttonOK;
		public System.Windows.Forms.ToolTip toolTip1;
		private MultiLanguageHelper language;
		private System.Windows.Forms.TextBox textBoxComment;
		private System.Windows.Forms.Label labelComment;
		private System.Windows.Forms.TextBox textBoxVersion;
		private System.Windows.Forms.Label labelVersion;
		private System.ComponentModel.IContainer components;

		public DDF_Informationen(XMLUtil newDDF, MultiLanguageHelper newLanguage)
		{
			ddf = newDDF;
			language = newLanguage;
			try
			{
				vendors.Load(Application.StartupPath +@"\vendors.xcq");
				root = vendors.DocumentElement;
				if (root.Name.Equals("vendors"))
				{}
			} 
			catch {};
			// Must come after the vendor file is loaded, since building the vendor text box reads
			// root through DDF_Vendors_Load.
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
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxAuthor = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxVendor = new System.Windows.Forms.TextBox();
			this.labelVendor = new System.Windows.Forms.Label();
			this.buttonAbbrechen = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.textBoxComment = new System.Windows.Forms.TextBox();
			this.labelComment = new System.Windows.Forms.Label();
			this.textBoxVersion = new System.Windows.Forms.TextBox();
			this.labelVersion = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(82, 12);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(200, 20);
			this.textBoxName.TabIndex = 3;
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(17, 12);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(50, 20);
			this.labelName.TabIndex = 2;
			this.labelName.Text = "name";
			// 
			// textBoxAuthor
			// 
			this.textBoxAuthor.Location = new System.Drawing.Point(82, 42);
			this.textBoxAuthor.Name = "textBoxAuthor";
			this.textBoxAuthor.Size = new System.Drawing.Size(200, 20);
			this.textBoxAuthor.TabIndex = 5;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(17, 42);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(50, 20);
			this.label1.TabIndex = 4;
			this.label1.Text = "author";
			// 
			// textBoxVendor
			// 
			this.textBoxVendor.Location = new System.Drawing.Point(82, 72);
			this.textBoxVendor.Name = "textBoxVendor";
			this.textBoxVendor.Size = new System.Drawing.Size(200, 20);
			this.textBoxVendor.TabIndex = 7;
			AutoCompleteStringCollection source = new AutoCompleteStringCollection();
			source = DDF_Vendors_Load();
			this.textBoxVendor.AutoCompleteCustomSource = source;
			this.textBoxVendor.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.textBoxVendor.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
			// 
			// labelVendor
			// 
			this.labelVendor.Location = new System.Drawing.Point(17, 72);
			this.labelVendor.Name = "labelVendor";
			this.labelVendor.Size = new System.Drawing.Size(50, 20);
			this.labelVendor.TabIndex = 6;
			this.labelVendor.Text = "vendor";
			// 
			// buttonAbbrechen
			// 
			this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAbbrechen.Location = new System.Drawing.Point(162, 178);
			this.buttonAbbrechen.Name = "buttonAbbrechen";
			this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
			this.buttonAbbrechen.TabIndex = 12;
			this.buttonAbbrechen.Text = "controlCancel";
			this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(17, 178);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(120, 32);
			this.buttonOK.TabIndex = 11;
			this.buttonOK.Text = "controlOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// textBoxComment
			// 
			this.textBoxComment.Location = new System.Drawing.Point(17, 152);
			this.textBoxComment.Name = "textBoxComment";
			this.textBoxComment.Size = new System.Drawing.Size(262, 20);
			this.textBoxComment.TabIndex = 13;
			// 
			// labelComment
			// 
			this.labelComment.Location = new System.Drawing.Point(17, 132);
			this.labelComment.Name = "labelComment";
			this.labelComment.Size = new System.Drawing.Size(60, 20);
			this.labelComment.TabIndex = 14;
			this.labelComment.Text = "comment";
			// 
			// textBoxVersion
			// 
			this.textBoxVersion.Location = new System.Drawing.Point(82, 102);
			this.textBoxVersion.Name = "textBoxVersion";
			this.textBoxVersion.Size = new System.Drawing.Size(200, 20);
			this.textBoxVersion.TabIndex = 16;
			// 
			// labelVersion
			// 
			this.labelVersion.Location = new System.Drawing.Point(17, 102);
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.Size = new System.Drawing.Size(50, 20);
			this.labelVersion.TabIndex = 15;
			this.labelVersion.Text = "version";
			// 
			// DDF_Informationen
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(294, 213);
			this.Controls.Add(this.textBoxVersion);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelComment);
			this.Controls.Add(this.textBoxComment);
			this.Controls.Add(this.buttonAbbrechen);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.textBoxVendor);
			this.Controls.Add(this.textBoxAuthor);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelVendor);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "DDF_Informationen";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "menuInformation";
			this.Load += new System.EventHandler(this.DDF_Informationen_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void DDF_Informationen_Load(object sender, System.EventArgs e)
		{
			// Stays null when the document has no information element; buttonOK_Click then creates
			// one if any box holds text.
			node = ddf.getNode("information");
			fillTextBoxes();
		}

		private void fillTextBoxes()
		{
			if (node != null)
			{
				TextBox tmpBox;
				foreach (XmlNode tmpNode in node.ChildNodes)
				{
					// Child elements with no matching box, such as an unknown tag, are skipped.
					tmpBox = getTextBoxByName(tmpNode.Name);
					if (tmpBox != null) tmpBox.Text = tmpNode.InnerText;
				}
			}
		}

		/// <summary>
		/// Maps an element name to its box; it must stay in step with getNameByTextBox, since
		/// acceptChanges relies on both directions.
		/// </summary>
		private TextBox getTextBoxByName(String name)
		{
			switch (name)
			{
				case "name": return textBoxName;
				case "author": return textBoxAuthor;
				case "vendor": return textBoxVendor; 
				case "version": return textBoxVersion;
				case "comment": return textBoxComment;
			}
			return null;
		}

		private String getNameByTextBox(TextBox box)
		{
			if (textBoxName.Equals(box))
			{
				return "name";
			}
			else if(textBoxAuthor.Equals(box))
			{
				return "author";
			}
			else if(textBoxVendor.Equals(box))
			{
				return "vendor";
			}
			else if (textBoxVersion.Equals(box))
			{
				return "version";
			}
			else if (textBoxComment.Equals(box))
			{
				return "comment";
			}
			else return null;
		}

		private void buttonAbbrechen_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// True as soon as any text box holds text. For example, only version "1.0" filled
			// gives true, and all boxes empty gives false.
			bool anyInputFilled = false;
			foreach (Control tmpCTRL in this.Controls)
			{
				if (tmpCTRL is TextBox)
				{
					anyInputFilled = anyInputFilled || (!tmpCTRL.Text.Equals(""));
				}
			}
			// With no information element and some input, the element is first prepended to the
			// root, so acceptChanges has a parent for the new children.
			if (node == null && anyInputFilled)
			{
				// If all inputs were deleted before, the information element was removed and has to be created again,
				// otherwise the data would not be stored.
				ddf.getRootNode().PrependChild(ddf.getNewNode("information"));
				node = ddf.getNode("information");
				acceptChanges();
			}
			else if(node != null)
			{
				// auch leere Felder werden übernommen: sie entfernen ihre Elemente
				acceptChanges();
			}
			
			// Set on every OK, even when all boxes were empty and nothing was written.
			ddf.isChanged = true;
			Close();
		}

		private void acceptChanges()
		{
			XmlNode tmpNode;
			foreach (Control tmpCTRL in this.Controls)
			{
				if (tmpCTRL is TextBox)
				{
					// Geht durch alle vorhandenen Textboxen
					tmpNode = ddf.getNode(getNameByTextBox((TextBox)tmpCTRL));
					// An emptied box removes its element. Once all five are removed, the
					// information element has no children left.
					if (tmpNode != null && tmpCTRL.Text.Equals(""))
					{
						ddf.getNode("information").RemoveChild(tmpNode);
					}
					else if (tmpNode != null && !tmpCTRL.Text.Equals(""))
					{
						tmpNode.InnerText = tmpCTRL.Text;
					}
					else if (tmpNode == null && !tmpCTRL.Text.Equals(""))
					{
						ddf.getNode("information").PrependChild(ddf.getNewNode(getNameByTextBox((TextBox)tmpCTRL)));
						ddf.getNode(getNameByTextBox((TextBox)tmpCTRL)).InnerText = tmpCTRL.Text;
					}
				}
			}
		}

		private AutoCompleteStringCollection DDF_Vendors_Load() 
		{
			// datei wird selektiert
			// eine Datei, die sich nicht lesen ließ, gibt keine Vorschläge
			if (File.Exists(Application.StartupPath + @"\vendors.xcq") && root != null) 
			{
				AutoCompleteStringCollection vendorNames = new AutoCompleteStringCollection();
				// Only element children named vendor that carry a name attribute become
				// suggestions; other nodes are skipped.
				foreach (XmlNode x in root.ChildNodes) 
				{
					if (x.NodeType.Equals(XmlNodeType.Element) && x.Name.Equals("vendor") && x.Attributes["name"] != null) 
					{
						vendorNames.Add(x.Attributes["name"].InnerText);
					}
				}
				return vendorNames;
			} 
			else 
			{
				MessageBox.Show(language.GetTranslation("messageBoxVendors_xcqNotFound"), 
					language.GetTranslation("messageBoxFileNotFound"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Without the file the vendor box gets no suggestion list, after an error message
				// in the user's language.
				return null;
			}
		}
	}
}
