/*
 * Edits the named code procedures and the start-up sequence of the loaded document in a dialog.
 * Load copies each procedure element's name into the list view and its text into a name-keyed
 * table, so the list holds names and the table holds code. The editor always shows the table entry
 * of the selected name. Renames, focus changes, new entries and deletions keep the table in step
 * with the list. OK rebuilds the code element from list order and table text and sets, removes or
 * adds the root's initsequence attribute. Cancel just closes and leaves the document unchanged.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DDFCreator.Utils;

namespace DDFCreator.DDFWindows
{
	/// <summary>
	/// Summary description for DDF_Code.
	/// </summary>
	public class DDF_Code : System.Windows.Forms.Form
	{
		private XMLUtil ddf;
		private MultiLanguageHelper language;
		/// <summary>
		/// Title as it stands when Load runs, used as the base to which the selected procedure's
		/// name is appended.
		/// </summary>
		private string headline;
		/// <summary>
		/// Item being renamed, held from AfterLabelEdit until the timer tick finishes the rename.
		/// </summary>
		private ListViewItem tempItem;
		/// <summary>
		/// Name before the current rename, restored when the new name collides with another.
		/// </summary>
		private string oldText;
		/// <summary>
		/// Last control clicked with the mouse; it decides which library category the context menu
		/// opens.
		/// </summary>
		private Control actualKlickedControl;

		/// <summary>
		/// Procedure name to code text; keys must match the list item texts exactly, since every
		/// lookup goes by item.Text.
		/// </summary>
		private Hashtable procedureCode = new Hashtable();
		
		private System.Windows.Forms.RichTextBox richTextBoxCode;
		private System.Windows.Forms.Button buttonAbbrechen;
		private System.Windows.Forms.Button buttonOK;
		public System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.ListView listViewProcedures;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Timer timer1;
		public System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem menuLibrary;
		private System.Windows.Forms.TextBox textBoxInitsequence;
		private System.Windows.Forms.Label labelInitsequence;
		private System.ComponentModel.IContainer components;

		public DDF_Code(XMLUtil newDDF, MultiLanguageHelper newLanguage)
		{
			this.ddf = newDDF;
			this.language = newLanguage;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.richTextBoxCode = new System.Windows.Forms.RichTextBox();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuLibrary = new System.Windows.Forms.MenuItem();
			this.buttonAbbrechen = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.listViewProcedures = new System.Windows.Forms.ListView();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonNew = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.textBoxInitsequence = new System.Windows.Forms.TextBox();
			this.labelInitsequence = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// richTextBoxCode
			// 
			this.richTextBoxCode.ContextMenu = this.contextMenu;
			this.richTextBoxCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.richTextBoxCode.Location = new System.Drawing.Point(200, 56);
			this.richTextBoxCode.Name = "richTextBoxCode";
			this.richTextBoxCode.Size = new System.Drawing.Size(384, 336);
			this.richTextBoxCode.TabIndex = 0;
			this.richTextBoxCode.Text = "";
			this.richTextBoxCode.MouseDown += new System.Windows.Forms.MouseEventHandler(this.richTextBoxCode_MouseDown);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuLibrary});
			// 
			// menuLibrary
			// 
			this.menuLibrary.Index = 0;
			this.menuLibrary.Text = "menuLibrary";
			this.menuLibrary.Click += new System.EventHandler(this.menuLibrary_Click);
			// 
			// buttonAbbrechen
			// 
			this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAbbrechen.Location = new System.Drawing.Point(464, 408);
			this.buttonAbbrechen.Name = "buttonAbbrechen";
			this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
			this.buttonAbbrechen.TabIndex = 18;
			this.buttonAbbrechen.Text = "controlCancel";
			this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(328, 408);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(120, 32);
			this.buttonOK.TabIndex = 17;
			this.buttonOK.Text = "controlOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			this.buttonOK.GotFocus += new System.EventHandler(this.listViewProcedures_GotFocus);
			// 
			// listViewProcedures
			// 
			this.listViewProcedures.FullRowSelect = true;
			this.listViewProcedures.GridLines = true;
			this.listViewProcedures.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewProcedures.LabelEdit = true;
			this.listViewProcedures.Location = new System.Drawing.Point(16, 56);
			this.listViewProcedures.MultiSelect = false;
			this.listViewProcedures.Name = "listViewProcedures";
			this.listViewProcedures.Size = new System.Drawing.Size(168, 336);
			this.listViewProcedures.TabIndex = 19;
			this.listViewProcedures.UseCompatibleStateImageBehavior = false;
			this.listViewProcedures.View = System.Windows.Forms.View.Details;
			this.listViewProcedures.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewProcedures_AfterLabelEdit);
			this.listViewProcedures.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listViewProcedures_BeforeLabelEdit);
			this.listViewProcedures.SelectedIndexChanged += new System.EventHandler(this.listViewProcedures_SelectedIndexChanged);
			this.listViewProcedures.GotFocus += new System.EventHandler(this.listViewProcedures_GotFocus);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Location = new System.Drawing.Point(104, 408);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(80, 32);
			this.buttonDelete.TabIndex = 21;
			this.buttonDelete.Text = "controlDelete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(16, 408);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(80, 32);
			this.buttonNew.TabIndex = 20;
			this.buttonNew.Text = "controlNew";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// timer1
			// 
			this.timer1.Interval = 200;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// textBoxInitsequence
			// 
			this.textBoxInitsequence.ContextMenu = this.contextMenu;
			this.textBoxInitsequence.Location = new System.Drawing.Point(200, 24);
			this.textBoxInitsequence.Name = "textBoxInitsequence";
			this.textBoxInitsequence.Size = new System.Drawing.Size(384, 20);
			this.textBoxInitsequence.TabIndex = 22;
			this.textBoxInitsequence.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBoxInitsequence_MouseDown);
			// 
			// labelInitsequence
			// 
			this.labelInitsequence.Location = new System.Drawing.Point(120, 24);
			this.labelInitsequence.Name = "labelInitsequence";
			this.labelInitsequence.Size = new System.Drawing.Size(72, 16);
			this.labelInitsequence.TabIndex = 23;
			this.labelInitsequence.Text = "initsequence";
			// 
			// DDF_Code
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 454);
			this.Controls.Add(this.labelInitsequence);
			this.Controls.Add(this.textBoxInitsequence);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonNew);
			this.Controls.Add(this.listViewProcedures);
			this.Controls.Add(this.buttonAbbrechen);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.richTextBoxCode);
			this.Name = "DDF_Code";
			this.Text = "menuCode";
			this.Load += new System.EventHandler(this.DDF_Code_Load);
			this.Resize += new System.EventHandler(this.DDF_Code_Resize);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		// Edieren 
		private void DDF_Code_Load(object sender, System.EventArgs e)
		{
			this.headline = this.Text;
			// One column holds the procedure names.
			this.listViewProcedures.Columns.Add("procedures", 164, System.Windows.Forms.HorizontalAlignment.Left);
			// richte ListView ein mit den Wiedergabeprogrammen und -befehlen
			if (this.ddf.getNode("code") != null) 
			{
				foreach (System.Xml.XmlNode node in this.ddf.getNode("code").ChildNodes) 
				{
					if (node.Name.Equals("procedure") && node.Attributes["name"] != null) 
					{
						this.listViewProcedures.Items.Add(node.Attributes["name"].InnerText);
						// Hashtable.Add throws on a key already present, so two procedures with
						// the same name in the file stop loading here.
						this.procedureCode.Add(node.Attributes["name"].InnerText, node.InnerText);
					}
				}
			}
			// Without the attribute the box stays empty, which OK treats as no start-up sequence.
			if (this.ddf.getRootNode().Attributes["initsequence"] != null) 
			{
				this.textBoxInitsequence.Text = this.ddf.getRootNode().Attributes["initsequence"].InnerText;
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
			// OK's GotFocus has already stored the editor text under the selected name; with the
			// selection cleared, a failing check leaves only the offending procedure selected.
			this.deselectAllItems();
			if (this.checkInput()) 
			{
				// Alten Bestand löschen
				if (this.ddf.getNode("code") != null) 
				{
					// RemoveAll drops the element's children and attributes, so the element is
					// rebuilt wholly from the list below.
					this.ddf.getNode("code").RemoveAll();
				} 
				else 
				{
					this.ddf.getRootNode().AppendChild(this.ddf.getNewNode("code"));
					// delete all content
					this.ddf.getNode("code").RemoveAll();
				}
				// insert new content
				System.Xml.XmlNode childNode;
				foreach (ListViewItem item in this.listViewProcedures.Items) 
				{
					childNode = this.ddf.getNewNode("procedure");
					childNode.Attributes.Append(this.ddf.getNewAttribute("name"));
					childNode.Attributes["name"].InnerText = item.Text;
					// Procedures are written in list order, with the code text taken from the
					// table.
					childNode.InnerText = (string)this.procedureCode[item.Text];
					this.ddf.getNode("code").AppendChild(childNode);
				}
				// With no procedures left, the now empty code element is removed rather than
				// written.
				if (this.listViewProcedures.Items.Count.Equals(0)) 
				{
					this.ddf.getRootNode().RemoveChild(this.ddf.getNode("code"));
				}
				// initsequence
				if (this.ddf.getRootNode().Attributes["initsequence"] != null && !this.textBoxInitsequence.Text.Equals("")) 
				{
					this.ddf.getRootNode().Attributes["initsequence"].InnerText = this.textBoxInitsequence.Text;
				} 
				else if (this.ddf.getRootNode().Attributes["initsequence"] != null && this.textBoxInitsequence.Text.Equals("")) 
				{
					this.ddf.getRootNode().Attributes.RemoveNamedItem("initsequence");
				} 
				else if (this.ddf.getRootNode().Attributes["initsequence"] == null && !this.textBoxInitsequence.Text.Equals("")) 
				{
					this.ddf.getRootNode().Attributes.Append(this.ddf.getNewAttribute("initsequence"));
					this.ddf.getRootNode().Attributes["initsequence"].InnerText = this.textBoxInitsequence.Text;
				}
				this.ddf.isChanged = true;
				this.Close();
			}
		}

		// leere Funktionen sollen nicht mitgespeichert werden
		private bool checkInput() 
		{
			foreach (ListViewItem item in this.listViewProcedures.Items) 
			{
				// A procedure whose code is the empty string blocks saving; the first one found is
				// selected and the dialog stays open.
				if (((string)this.procedureCode[item.Text]).Equals("")) 
				{
					System.Windows.Forms.MessageBox.Show(this.language.GetTranslation("messageBoxNoEmptyCode"), this.language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					this.listViewProcedures.Select();
					item.Selected = true;
					return false;
				}
			}
			return true;
		}

		// Namen der Funktionen überprüfen
		private bool checkSameName(bool newTrue) 
		{
			// Items are compared by reference so an item never matches itself; any two equal names
			// fail the check.
			foreach (ListViewItem item1 in this.listViewProcedures.Items) 
			{
				foreach (ListViewItem item2 in this.listViewProcedures.Items) 
				{
					if (item1.Text.Equals(item2.Text) && !(item1 == item2)) 
					{
						return false;
					}
				}
				// With newTrue, an item still carrying the translated placeholder name also fails,
				// so only one unrenamed new procedure exists at a time; with items init and the
				// placeholder, buttonNew refuses.
				if (newTrue && item1.Text.Equals(this.language.GetTranslation("wordNew"))) 
				{
					return false;
				}
			}
			return true;
		}
		
		// deselect all Items (ListViewProcedures)
		private void deselectAllItems() 
		{
			foreach (ListViewItem item in this.listViewProcedures.Items) 
			{
				item.Selected = false;
			}
		}
		
		// bei Auswahl eines Items soll der Code der FUnktion eingeblendet werden	
		private void listViewProcedures_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ListViewItem item = this.getSelectedItem();
			if (item != null) 
			{
				// The title shows the headline, a run of spaces and the selected name.
				this.Text = this.headline + "                  " + item.Text;
				this.richTextBoxCode.Text = (string)this.procedureCode[item.Text];
			}
		}

		// sicherheitsmässig sollte beim Verlassen des ListViewItems 
		// der Code einmal gespeichertw werden
		private void listViewProcedures_GotFocus(object sender, System.EventArgs e)
		{
			// Stores the editor text under the selected name, replacing the old entry. It is wired
			// to the GotFocus of both the list and OK, so edits made in the editor are saved
			// before the list or OK acts on them.
			ListViewItem item = this.getSelectedItem();
			if (item != null) 
			{
				this.procedureCode.Remove(item.Text);
				this.procedureCode.Add(item.Text, this.richTextBoxCode.Text);
			}
		}

		// Funktion löschen
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			ListViewItem item = this.getSelectedItem();
			if (item != null) 
			{
				this.listViewProcedures.Items.Remove(item);
				// The key is removed by the deleted item's text, which still holds its name after
				// the item leaves the list.
				this.procedureCode.Remove(item.Text);
				this.Text = this.headline;
				this.richTextBoxCode.Text = "";
			}
		}
		
		// holt die geseltkete FUnktion
		private ListViewItem getSelectedItem() 
		{
			foreach (ListViewItem item in this.listViewProcedures.Items) 
			{
				if (item.Selected) 
				{
					return item;
				}
			}
			return null;
		}

		// neue Funktion anlegen
		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			// New items all get the same placeholder name, so a second one would be a duplicate
			// key in the table.
			if (this.checkSameName(true)) 
			{
				this.listViewProcedures.Items.Add(this.language.GetTranslation("wordNew"));
				// Nach einer Umbenennung kann der alte Eintrag noch in der Tabelle stehen
				this.procedureCode[this.language.GetTranslation("wordNew")] = "";
			} 
			else 
			{
				System.Windows.Forms.MessageBox.Show(this.language.GetTranslation("messageBoxOnlyOneNewProcedure"), this.language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}			
		}

		// bevor name geändert wird
		private void listViewProcedures_BeforeLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{
			ListViewItem item = this.getSelectedItem();
			if (item != null) 
			{
				// The entry is removed here and re-added in timer1_Tick under whatever name the
				// item ends up with.
				this.oldText = item.Text;
				this.procedureCode.Remove(item.Text);
			}
		}

		// nach änderung
		private void listViewProcedures_AfterLabelEdit(object sender, System.Windows.Forms.LabelEditEventArgs e)
		{	
			// The item's Text still holds the old name while this event runs; the 200 ms timer
			// defers the rest until the new label has been applied.
			this.tempItem = this.getSelectedItem();
			this.timer1.Enabled = true;	
		}

		// nach 200 Milisekunden wird der Code neu gespeichert mit dem neuen Namen und der alte Name wird gelöscht
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Disabling the timer first means each edit is handled by one tick only.
			this.timer1.Enabled = false;
			if (this.tempItem != null) 
			{
				// A duplicate name is reverted; renaming the placeholder to init while init exists
				// restores the placeholder name.
				if (!this.checkSameName(false)) 
				{
					System.Windows.Forms.MessageBox.Show(this.language.GetTranslation("messageBoxNoNameTwice"), this.language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// alten Wert setzen
					this.tempItem.Text = this.oldText;
				}
				// Re-adds the code under the final name, taken from the editor, which shows the
				// selected item's code; a cancelled edit thus restores it under the old name.
				if (!this.procedureCode.ContainsKey(this.tempItem.Text)) 
				{
					this.procedureCode.Add(this.tempItem.Text, this.richTextBoxCode.Text);
				}
			}
			this.tempItem = null;
		}
		
		// Komponenten müssen sich dynamisch anpassen
		private void DDF_Code_Resize(object sender, System.EventArgs e)
		{
			// The editors stretch to 24 px from the right edge and 96 px from the bottom; a form
			// height of 500 and a Top of 56 give a height of 348.
			this.richTextBoxCode.Width = this.Width - this.richTextBoxCode.Left - 24;
			this.richTextBoxCode.Height = this.Height - this.richTextBoxCode.Top - 96;
			this.textBoxInitsequence.Width = this.Width - this.textBoxInitsequence.Left - 24;
			this.listViewProcedures.Height = this.Height - this.listViewProcedures.Top - 96;
			// IsInstanceOfType is true when the control's type is Button or a base of it, so only
			// buttons move, each to 48 px above the bottom; a height of 500 and a button height of
			// 32 give a Top of 420.
			foreach (Control control in this.Controls) 
			{
				if (control.GetType().IsInstanceOfType(new System.Windows.Forms.Button()) ) 
				{
					control.Top = this.Height - control.Height - 48;
				}
			}
		}

		// Konfiguration aus code.xcq wird angezeigt
		private void menuLibrary_Click(object sender, System.EventArgs e)
		{
			// Without code.xcq beside the executable, only an error message is shown.
			if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + @"\code.xcq")) 
			{
				// Right-clicking the code editor opens the procedure category and appends the
				// chosen text; the start-up box opens the sequence category and replaces its text.
				if (this.actualKlickedControl.Equals(this.richTextBoxCode)) 
				{
					DDF_ProcedureLibrary procedureLibrary = new DDF_ProcedureLibrary("procedure", this.language.LanguageName);
					this.language.TranslateAllControlls(procedureLibrary, procedureLibrary.toolTip1);
					// ShowDialog blocks, so getChosenProcedure runs only after the library closes;
					// null means nothing was chosen.
					procedureLibrary.ShowDialog(); // form is modal
					System.Xml.XmlNode chosenProcedure = procedureLibrary.getChosenProcedure();
					procedureLibrary.Dispose();
					if (chosenProcedure != null) 
					{
						this.richTextBoxCode.AppendText(chosenProcedure.InnerText);
						// Der Text kommt sonst erst mit dem Fokus in die Tabelle
						this.listViewProcedures_GotFocus(sender, e);
					}
				} 
				else if (this.actualKlickedControl.Equals(this.textBoxInitsequence)) 
				{
					DDF_ProcedureLibrary procedureLibrary = new DDF_ProcedureLibrary("sequence", this.language.LanguageName);
					this.language.TranslateAllControlls(procedureLibrary, procedureLibrary.toolTip1);
					procedureLibrary.ShowDialog(); // form is modal
					System.Xml.XmlNode chosenProcedure = procedureLibrary.getChosenProcedure();
					procedureLibrary.Dispose();
					if (chosenProcedure != null) 
					{
						this.textBoxInitsequence.Text = chosenProcedure.InnerText;
					}
				}
			} 
			else 
			{
				System.Windows.Forms.MessageBox.Show(this.language.GetTranslation("messageBoxProcedures_xcqNotFound"), this.language.GetTranslation("messageBoxFileNotFound"), MessageBoxButtons.OK, MessageBoxIcon.Error );			
			}
		}

		private void richTextBoxCode_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.actualKlickedControl = (Control) sender;
			// The library item is enabled only while a procedure is selected, since appended code
			// is stored only under a selected name.
			if (e.Button.Equals(MouseButtons.Right)) 
			{
				if (this.getSelectedItem() == null) 
				{
					this.menuLibrary.Enabled = false;
				} 
				else 
				{
					this.menuLibrary.Enabled = true;
				}
			}
		}

		// welcher Control wurde zuletzt angeklickt
		private void textBoxInitsequence_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Lets menuLibrary_Click open the sequence category for this box.
			this.actualKlickedControl = (Control) sender;
			// hier braucht die Bibliothek keine gewählte Prozedur
			this.menuLibrary.Enabled = true;
		}
	}
}
