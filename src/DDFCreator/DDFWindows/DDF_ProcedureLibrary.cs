/*
 * Lists the elements of code.xcq whose element name equals the given search pattern, and shows the
 * code and the matching-language description of the one selected. The list holds only name
 * attributes, so getNodeBySelectedItem finds the element again by its name in the library. OK
 * stores the element's code child, which the caller fetches with getChosenProcedure after the
 * dialog closes; it stays null on Cancel or when nothing is selected.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

namespace DDFCreator.DDFWindows
{
	/// <summary>
	/// Zusammenfassung für DDF_ProcedureLibrary.
	/// </summary>
	public class DDF_ProcedureLibrary : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView listViewProcedures;
		private System.Windows.Forms.RichTextBox richTextBoxCode;
		private System.Windows.Forms.Button buttonAbbrechen;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.RichTextBox richTextBoxDescription;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private XmlDocument library = new XmlDocument();
		public System.Windows.Forms.ToolTip toolTip1;
		private XmlElement root = null;
		/// <summary>
		/// Element name of the library entries to list, also used for the column header.
		/// </summary>
		private String searchPattern = null;
		private XmlNode chosenProcedure = null;
		/// <summary>
		/// Compared as plain text with each description's lang attribute.
		/// </summary>
		private String language = null;
		private System.ComponentModel.IContainer components;

		public DDF_ProcedureLibrary(String newSearchPattern, String newLanguage)
		{
			searchPattern = newSearchPattern;
			language = newLanguage;
			try
			{
				library.Load(Application.StartupPath +@"\code.xcq");
				root = library.DocumentElement;
				if (root.Name.Equals("library"))
				{}
			} 
			catch {};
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
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.listViewProcedures = new System.Windows.Forms.ListView();
			this.richTextBoxCode = new System.Windows.Forms.RichTextBox();
			this.buttonAbbrechen = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.richTextBoxDescription = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// listViewProcedures
			// 
			this.listViewProcedures.FullRowSelect = true;
			this.listViewProcedures.GridLines = true;
			this.listViewProcedures.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewProcedures.Location = new System.Drawing.Point(16, 16);
			this.listViewProcedures.MultiSelect = false;
			this.listViewProcedures.Name = "listViewProcedures";
			this.listViewProcedures.Size = new System.Drawing.Size(168, 336);
			this.listViewProcedures.TabIndex = 21;
			this.listViewProcedures.View = System.Windows.Forms.View.Details;
			this.listViewProcedures.SelectedIndexChanged += new System.EventHandler(this.listViewProcedures_SelectedIndexChanged);
			// 
			// richTextBoxCode
			// 
			this.richTextBoxCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.richTextBoxCode.Location = new System.Drawing.Point(200, 16);
			this.richTextBoxCode.Name = "richTextBoxCode";
			this.richTextBoxCode.ReadOnly = true;
			this.richTextBoxCode.Size = new System.Drawing.Size(384, 336);
			this.richTextBoxCode.TabIndex = 20;
			this.richTextBoxCode.Text = "";
			// 
			// buttonAbbrechen
			// 
			this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAbbrechen.Location = new System.Drawing.Point(336, 376);
			this.buttonAbbrechen.Name = "buttonAbbrechen";
			this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
			this.buttonAbbrechen.TabIndex = 23;
			this.buttonAbbrechen.Text = "controlCancel";
			this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(200, 376);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(120, 32);
			this.buttonOK.TabIndex = 22;
			this.buttonOK.Text = "controlOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// richTextBoxDescription
			// 
			this.richTextBoxDescription.Location = new System.Drawing.Point(592, 16);
			this.richTextBoxDescription.Name = "richTextBoxDescription";
			this.richTextBoxDescription.ReadOnly = true;
			this.richTextBoxDescription.Size = new System.Drawing.Size(288, 336);
			this.richTextBoxDescription.TabIndex = 24;
			this.richTextBoxDescription.Text = "";
			// 
			// DDF_ProcedureLibrary
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(896, 422);
			this.Controls.Add(this.richTextBoxDescription);
			this.Controls.Add(this.buttonAbbrechen);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.listViewProcedures);
			this.Controls.Add(this.richTextBoxCode);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "DDF_ProcedureLibrary";
			this.Text = "headlineCodeLibrary";
			this.Load += new System.EventHandler(this.DDF_ProcedureLibrary_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonAbbrechen_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void DDF_ProcedureLibrary_Load(object sender, System.EventArgs e)
		{
			// The header is the pattern plus "s", so the pattern "procedure" gives the header
			// "procedures".
			this.listViewProcedures.Columns.Add(searchPattern +"s",164,HorizontalAlignment.Left);
			// eine Bibliothek, die sich nicht lesen ließ, bleibt eine leere Liste
			if (root != null)
			foreach (XmlNode x in root.ChildNodes)
			{
				if (x.NodeType.Equals(XmlNodeType.Element) && x.Name.Equals(searchPattern) && x.Attributes["name"] != null)
				{
					this.listViewProcedures.Items.Add(x.Attributes["name"].InnerText);
				}
			}
		}

		private void listViewProcedures_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			XmlNode selectedNode = getNodeBySelectedItem();
			if (selectedNode != null)
			{
				foreach (XmlNode tmpChildNode in selectedNode.ChildNodes)
				{
					if (tmpChildNode.Name.Equals("code"))
					{
						// If an entry has several code children, the last one is shown.
						this.richTextBoxCode.Text = tmpChildNode.InnerText;
					}
					else if (tmpChildNode.Name.Equals("description"))
					{
						// When no description matches the language, the description box keeps the
						// text of the previous selection.
						if (tmpChildNode.Attributes["lang"] != null && 
							tmpChildNode.Attributes["lang"].InnerText.Equals(language))
						{
							this.richTextBoxDescription.Text = tmpChildNode.InnerText;
						}
					}
				}
			}

		}

		private ListViewItem getSelectedItem()
		{
			foreach (ListViewItem tmpLIVItem in this.listViewProcedures.Items)
			{
				if (tmpLIVItem.Selected)
				{
					return tmpLIVItem;
				}
			}
			return null;
		}

		private XmlNode getNodeBySelectedItem()
		{
			ListViewItem tmpLIV = getSelectedItem();
			if (tmpLIV != null)
			{
				// With duplicate names the first matching element wins, whichever list row was
				// clicked.
				foreach (XmlNode tmpNode in root.ChildNodes)
				{
					if (tmpNode.NodeType.Equals(XmlNodeType.Element) && 
						tmpNode.Name.Equals(searchPattern) && 
						tmpNode.Attributes["name"] != null && 
						tmpNode.Attributes["name"].InnerText.Equals(tmpLIV.Text))
					{
						return tmpNode;
					}
				}
			}
			return null;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			XmlNode tmpLIVDBNode = getNodeBySelectedItem();
			if (tmpLIVDBNode != null)
			{
				// As in the preview, the last code child is the one kept.
				foreach (XmlNode tmpNode in tmpLIVDBNode.ChildNodes)
				{
					if (tmpNode.NodeType.Equals(XmlNodeType.Element) && tmpNode.Name.Equals("code"))
					{
						this.chosenProcedure = tmpNode;	
					}
				}
			}
			Close();
		}

		public XmlNode getChosenProcedure()
		{
			return this.chosenProcedure;
		}
	}
}
