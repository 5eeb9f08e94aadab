/*
 * A property dialog for one Command element that edits that element's XML attributes in place. On
 * Load, the node's attributes are copied into the text boxes, the colour swatch and the icon
 * preview. On OK, the input is validated and each value is written back through fillAttribute,
 * after which the document is refreshed and flagged as changed. The three sequence fields can also
 * be filled from a procedure library, with actualKlickedTextBox recording which field receives the
 * chosen procedure. Cancel closes the dialog without touching the node.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DDFCreator.Utils;
using DDFCreator.Controls;
using DDFCreator.DDFWindows;
using DDFCreator.OtherWindows;

namespace DDFCreator.ControlWindows
{
	/// <summary>
	/// Eigenschaftsfenster für ein Command-Element.
	/// </summary>
	public class Eigen_Command : System.Windows.Forms.Form
	{
		//Felder
		private DDFCreator.Utils.MultiLanguageHelper language	;
		/// <summary>
		/// The XML element being edited, taken from the Command in the constructor; every read on
		/// Load and every write on OK goes straight to this node.
		/// </summary>
		private System.Xml.XmlNode					node		;
		private DDFCreator.Controls.Command			control		;
		private DDFCreator.Utils.XMLUtil			ddf			;
		private DDFCreator.Utils.SettingsSaveHelper	save		;

		/// <summary>
		/// The sequence text box that a library pick will fill. It is set either by checkButton for
		/// the "..." buttons or by textBoxSequence_MouseDown for the context menu, and it must be
		/// set before menuLibrary_Click assigns to it.
		/// </summary>
		private System.Windows.Forms.TextBox actualKlickedTextBox;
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
		private System.Windows.Forms.GroupBox groupBoxAttributes;
		private System.Windows.Forms.TextBox textBoxCaption;
		private System.Windows.Forms.Label labelCaption;
		private System.Windows.Forms.TextBox textBoxAction;
		private System.Windows.Forms.Label labelAction;
		private System.Windows.Forms.GroupBox groupBoxSequenceProperties;
		private System.Windows.Forms.Label labelUpsequence;
		private System.Windows.Forms.Label labelDownsequence;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.TextBox textBoxClicksequence;
		private System.Windows.Forms.Label labelClicksequence;
		private System.Windows.Forms.TextBox textBoxUpsequence;
		private System.Windows.Forms.TextBox textBoxDownsequence;
		public System.Windows.Forms.ToolTip toolTip1;
		public System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem menuLibrary;
		private System.Windows.Forms.Button buttonUpsequence;
		private System.Windows.Forms.Button buttonClicksequenz;
		private System.Windows.Forms.Button buttonDownsequence;

		private System.Windows.Forms.GroupBox groupBoxColorIcon;
		private System.Windows.Forms.Panel panelColor;
		private System.Windows.Forms.PictureBox pictureBoxIcon;
		private System.Windows.Forms.Label labelIcon;
		private System.Windows.Forms.Label labelColor;
		/// <summary>
		/// labelIconFile and labelColorVal hold the actual attribute values that OK writes back;
		/// the picture box and the panel only show them.
		/// </summary>
		private System.Windows.Forms.Label labelIconFile;
		private System.Windows.Forms.Label labelColorVal;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;


		/// <summary>
		/// Konstruktor der Eigenschaftsklasse
		/// </summary>
		/// <param name="newControl">neue Elemenetinstanze</param>
		/// <param name="newDDF">neues DDF-Objekt</param>
		/// <param name="newSave">neuen SettinsSaveHelper</param>
		/// <param name="newLanguage">neues multilanguageHelper</param>
		public Eigen_Command(Command newControl, XMLUtil newDDF, SettingsSaveHelper newSave, MultiLanguageHelper newLanguage)
		{
			// The node and helpers are stored before InitializeComponent, so they are already
			// available when the Load handler reads them.
			node		= newControl.getXmlNode();
			control		= newControl;
			ddf			= newDDF;
			language	= newLanguage;
			save		= newSave;

			InitializeComponent();
		}

		/// <summary>
		/// Bereinigung aller verwendeten Ressourcen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit Dispose call, not during
			// finalisation.
			if(disposing)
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
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonAbbrechen = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBoxSize = new System.Windows.Forms.GroupBox();
			this.textBoxTop = new System.Windows.Forms.TextBox();
			this.labelTop = new System.Windows.Forms.Label();
			this.textBoxLeft = new System.Windows.Forms.TextBox();
			this.labelLeft = new System.Windows.Forms.Label();
			this.textBoxHeight = new System.Windows.Forms.TextBox();
			this.labelHeight = new System.Windows.Forms.Label();
			this.textBoxWidth = new System.Windows.Forms.TextBox();
			this.labelWidth = new System.Windows.Forms.Label();
			this.groupBoxAttributes = new System.Windows.Forms.GroupBox();
			this.textBoxAction = new System.Windows.Forms.TextBox();
			this.labelAction = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxCaption = new System.Windows.Forms.TextBox();
			this.labelCaption = new System.Windows.Forms.Label();
			this.groupBoxSequenceProperties = new System.Windows.Forms.GroupBox();
			this.textBoxUpsequence = new System.Windows.Forms.TextBox();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.menuLibrary = new System.Windows.Forms.MenuItem();
			this.labelUpsequence = new System.Windows.Forms.Label();
			this.buttonDownsequence = new System.Windows.Forms.Button();
			this.textBoxDownsequence = new System.Windows.Forms.TextBox();
			this.labelDownsequence = new System.Windows.Forms.Label();
			this.buttonUpsequence = new System.Windows.Forms.Button();
			this.textBoxClicksequence = new System.Windows.Forms.TextBox();
			this.labelClicksequence = new System.Windows.Forms.Label();
			this.buttonClicksequenz = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBoxColorIcon = new System.Windows.Forms.GroupBox();
			this.labelIconFile = new System.Windows.Forms.Label();
			this.labelColorVal = new System.Windows.Forms.Label();
			this.panelColor = new System.Windows.Forms.Panel();
			this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
			this.labelIcon = new System.Windows.Forms.Label();
			this.labelColor = new System.Windows.Forms.Label();
			this.groupBoxSize.SuspendLayout();
			this.groupBoxAttributes.SuspendLayout();
			this.groupBoxSequenceProperties.SuspendLayout();
			this.groupBoxColorIcon.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonAbbrechen
			// 
			this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAbbrechen.Location = new System.Drawing.Point(244, 275);
			this.buttonAbbrechen.Name = "buttonAbbrechen";
			this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
			this.buttonAbbrechen.TabIndex = 16;
			this.buttonAbbrechen.Text = "controlCancel";
			this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(112, 275);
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
			this.groupBoxSize.Location = new System.Drawing.Point(264, 8);
			this.groupBoxSize.Name = "groupBoxSize";
			this.groupBoxSize.Size = new System.Drawing.Size(184, 145);
			this.groupBoxSize.TabIndex = 14;
			this.groupBoxSize.TabStop = false;
			this.groupBoxSize.Text = "groupBoxPositionAndSize";
			// 
			// textBoxTop
			// 
			this.textBoxTop.Location = new System.Drawing.Point(72, 24);
			this.textBoxTop.Name = "textBoxTop";
			this.textBoxTop.Size = new System.Drawing.Size(88, 20);
			this.textBoxTop.TabIndex = 5;
			// 
			// labelTop
			// 
			this.labelTop.Location = new System.Drawing.Point(8, 24);
			this.labelTop.Name = "labelTop";
			this.labelTop.Size = new System.Drawing.Size(40, 16);
			this.labelTop.TabIndex = 4;
			this.labelTop.Text = "top";
			// 
			// textBoxLeft
			// 
			this.textBoxLeft.Location = new System.Drawing.Point(72, 48);
			this.textBoxLeft.Name = "textBoxLeft";
			this.textBoxLeft.Size = new System.Drawing.Size(88, 20);
			this.textBoxLeft.TabIndex = 7;
			// 
			// labelLeft
			// 
			this.labelLeft.Location = new System.Drawing.Point(8, 48);
			this.labelLeft.Name = "labelLeft";
			this.labelLeft.Size = new System.Drawing.Size(40, 16);
			this.labelLeft.TabIndex = 6;
			this.labelLeft.Text = "left";
			// 
			// textBoxHeight
			// 
			this.textBoxHeight.Location = new System.Drawing.Point(72, 88);
			this.textBoxHeight.Name = "textBoxHeight";
			this.textBoxHeight.Size = new System.Drawing.Size(88, 20);
			this.textBoxHeight.TabIndex = 1;
			// 
			// labelHeight
			// 
			this.labelHeight.Location = new System.Drawing.Point(8, 88);
			this.labelHeight.Name = "labelHeight";
			this.labelHeight.Size = new System.Drawing.Size(40, 16);
			this.labelHeight.TabIndex = 0;
			this.labelHeight.Text = "height";
			// 
			// textBoxWidth
			// 
			this.textBoxWidth.Location = new System.Drawing.Point(72, 112);
			this.textBoxWidth.Name = "textBoxWidth";
			this.textBoxWidth.Size = new System.Drawing.Size(88, 20);
			this.textBoxWidth.TabIndex = 3;
			// 
			// labelWidth
			// 
			this.labelWidth.Location = new System.Drawing.Point(8, 112);
			this.labelWidth.Name = "labelWidth";
			this.labelWidth.Size = new System.Drawing.Size(40, 16);
			this.labelWidth.TabIndex = 2;
			this.labelWidth.Text = "width";
			// 
			// groupBoxAttributes
			// 
			this.groupBoxAttributes.Controls.Add(this.textBoxAction);
			this.groupBoxAttributes.Controls.Add(this.labelAction);
			this.groupBoxAttributes.Controls.Add(this.textBoxName);
			this.groupBoxAttributes.Controls.Add(this.labelName);
			this.groupBoxAttributes.Controls.Add(this.textBoxCaption);
			this.groupBoxAttributes.Controls.Add(this.labelCaption);
			this.groupBoxAttributes.Location = new System.Drawing.Point(8, 136);
			this.groupBoxAttributes.Name = "groupBoxAttributes";
			this.groupBoxAttributes.Size = new System.Drawing.Size(224, 120);
			this.groupBoxAttributes.TabIndex = 17;
			this.groupBoxAttributes.TabStop = false;
			this.groupBoxAttributes.Text = "groupBoxAttributes";
			// 
			// textBoxAction
			// 
			this.textBoxAction.Location = new System.Drawing.Point(88, 24);
			this.textBoxAction.Name = "textBoxAction";
			this.textBoxAction.Size = new System.Drawing.Size(128, 20);
			this.textBoxAction.TabIndex = 5;
			// 
			// labelAction
			// 
			this.labelAction.Location = new System.Drawing.Point(8, 24);
			this.labelAction.Name = "labelAction";
			this.labelAction.Size = new System.Drawing.Size(48, 16);
			this.labelAction.TabIndex = 4;
			this.labelAction.Text = "action";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(88, 56);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(128, 20);
			this.textBoxName.TabIndex = 7;
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(8, 56);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(48, 16);
			this.labelName.TabIndex = 6;
			this.labelName.Text = "name";
			// 
			// textBoxCaption
			// 
			this.textBoxCaption.Location = new System.Drawing.Point(88, 88);
			this.textBoxCaption.Name = "textBoxCaption";
			this.textBoxCaption.Size = new System.Drawing.Size(128, 20);
			this.textBoxCaption.TabIndex = 9;
			// 
			// labelCaption
			// 
			this.labelCaption.Location = new System.Drawing.Point(8, 88);
			this.labelCaption.Name = "labelCaption";
			this.labelCaption.Size = new System.Drawing.Size(56, 16);
			this.labelCaption.TabIndex = 8;
			this.labelCaption.Text = "caption";
			// 
			// groupBoxSequenceProperties
			// 
			this.groupBoxSequenceProperties.Controls.Add(this.labelUpsequence);
			this.groupBoxSequenceProperties.Controls.Add(this.textBoxUpsequence);
			this.groupBoxSequenceProperties.Controls.Add(this.buttonUpsequence);
			this.groupBoxSequenceProperties.Controls.Add(this.labelDownsequence);
			this.groupBoxSequenceProperties.Controls.Add(this.textBoxDownsequence);
			this.groupBoxSequenceProperties.Controls.Add(this.buttonDownsequence);
			this.groupBoxSequenceProperties.Controls.Add(this.labelClicksequence);
			this.groupBoxSequenceProperties.Controls.Add(this.textBoxClicksequence);
			this.groupBoxSequenceProperties.Controls.Add(this.buttonClicksequenz);
			this.groupBoxSequenceProperties.Location = new System.Drawing.Point(8, 8);
			this.groupBoxSequenceProperties.Name = "groupBoxSequenceProperties";
			this.groupBoxSequenceProperties.Size = new System.Drawing.Size(248, 112);
			this.groupBoxSequenceProperties.TabIndex = 18;
			this.groupBoxSequenceProperties.TabStop = false;
			this.groupBoxSequenceProperties.Text = "groupBoxSequence";
			// 
			// textBoxUpsequence
			// 
			this.textBoxUpsequence.ContextMenu = this.contextMenu;
			this.textBoxUpsequence.Location = new System.Drawing.Point(88, 48);
			this.textBoxUpsequence.Name = "textBoxUpsequence";
			this.textBoxUpsequence.Size = new System.Drawing.Size(128, 20);
			this.textBoxUpsequence.TabIndex = 5;
			this.textBoxUpsequence.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBoxSequence_MouseDown);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuLibrary});
			this.menuLibrary.Index = 0;
			this.menuLibrary.Text = "menuLibrary";
			this.menuLibrary.Click += new System.EventHandler(this.menuLibrary_Click);
			// 
			// labelUpsequence
			// 
			this.labelUpsequence.Location = new System.Drawing.Point(6, 48);
			this.labelUpsequence.Name = "labelUpsequence";
			this.labelUpsequence.Size = new System.Drawing.Size(82, 16);
			this.labelUpsequence.TabIndex = 4;
			this.labelUpsequence.Text = "upsequence";
			// 
			// buttonDownsequence
			// 
			this.buttonDownsequence.Location = new System.Drawing.Point(216, 24);
			this.buttonDownsequence.Name = "buttonDownsequence";
			this.buttonDownsequence.Size = new System.Drawing.Size(22, 22);
			this.buttonDownsequence.TabIndex = 25;
			this.buttonDownsequence.Text = "...";
			this.buttonDownsequence.Click += new System.EventHandler(this.menuLibrary_Click);
			// 
			// textBoxDownsequence
			// 
			this.textBoxDownsequence.ContextMenu = this.contextMenu;
			this.textBoxDownsequence.Location = new System.Drawing.Point(88, 24);
			this.textBoxDownsequence.Name = "textBoxDownsequence";
			this.textBoxDownsequence.Size = new System.Drawing.Size(128, 20);
			this.textBoxDownsequence.TabIndex = 3;
			this.textBoxDownsequence.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBoxSequence_MouseDown);
			// 
			// labelDownsequence
			// 
			this.labelDownsequence.Location = new System.Drawing.Point(6, 24);
			this.labelDownsequence.Name = "labelDownsequence";
			this.labelDownsequence.Size = new System.Drawing.Size(82, 16);
			this.labelDownsequence.TabIndex = 2;
			this.labelDownsequence.Text = "downsequence";
			// 
			// buttonUpsequence
			// 
			this.buttonUpsequence.Location = new System.Drawing.Point(216, 48);
			this.buttonUpsequence.Name = "buttonUpsequence";
			this.buttonUpsequence.Size = new System.Drawing.Size(22, 22);
			this.buttonUpsequence.TabIndex = 25;
			this.buttonUpsequence.Text = "...";
			this.buttonUpsequence.Click += new System.EventHandler(this.menuLibrary_Click);
			// 
			// textBoxClicksequence
			// 
			this.textBoxClicksequence.ContextMenu = this.contextMenu;
			this.textBoxClicksequence.Location = new System.Drawing.Point(88, 80);
			this.textBoxClicksequence.Name = "textBoxClicksequence";
			this.textBoxClicksequence.Size = new System.Drawing.Size(128, 20);
			this.textBoxClicksequence.TabIndex = 7;
			this.textBoxClicksequence.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBoxSequence_MouseDown);
			// 
			// labelClicksequence
			// 
			this.labelClicksequence.Location = new System.Drawing.Point(6, 80);
			this.labelClicksequence.Name = "labelClicksequence";
			this.labelClicksequence.Size = new System.Drawing.Size(80, 16);
			this.labelClicksequence.TabIndex = 6;
			this.labelClicksequence.Text = "clicksequence";
			// 
			// buttonClicksequenz
			// 
			this.buttonClicksequenz.Location = new System.Drawing.Point(216, 80);
			this.buttonClicksequenz.Name = "buttonClicksequenz";
			this.buttonClicksequenz.Size = new System.Drawing.Size(22, 22);
			this.buttonClicksequenz.TabIndex = 25;
			this.buttonClicksequenz.Text = "...";
			this.buttonClicksequenz.Click += new System.EventHandler(this.menuLibrary_Click);
			// 
			// groupBoxColorIcon
			// 
			this.groupBoxColorIcon.Controls.Add(this.labelIconFile);
			this.groupBoxColorIcon.Controls.Add(this.labelColorVal);
			this.groupBoxColorIcon.Controls.Add(this.panelColor);
			this.groupBoxColorIcon.Controls.Add(this.pictureBoxIcon);
			this.groupBoxColorIcon.Controls.Add(this.labelIcon);
			this.groupBoxColorIcon.Controls.Add(this.labelColor);
			this.groupBoxColorIcon.Location = new System.Drawing.Point(264, 160);
			this.groupBoxColorIcon.Name = "groupBoxColorIcon";
			this.groupBoxColorIcon.Size = new System.Drawing.Size(184, 96);
			this.groupBoxColorIcon.TabIndex = 19;
			this.groupBoxColorIcon.TabStop = false;
			this.groupBoxColorIcon.Text = "groupBoxColorAndIcon";
			// 
			// labelIconFile
			// 
			this.labelIconFile.Location = new System.Drawing.Point(94, 72);
			this.labelIconFile.Name = "labelIconFile";
			this.labelIconFile.Size = new System.Drawing.Size(84, 19);
			this.labelIconFile.TabIndex = 5;
			this.labelIconFile.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelColorVal
			// 
			this.labelColorVal.Location = new System.Drawing.Point(6, 72);
			this.labelColorVal.Name = "labelColorVal";
			this.labelColorVal.Size = new System.Drawing.Size(77, 19);
			this.labelColorVal.TabIndex = 4;
			this.labelColorVal.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// panelColor
			// 
			this.panelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelColor.Location = new System.Drawing.Point(28, 36);
			this.panelColor.Name = "panelColor";
			this.panelColor.Size = new System.Drawing.Size(32, 32);
			this.panelColor.TabIndex = 3;
			this.panelColor.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.panelColor_MouseDoubleClick);
			// 
			// pictureBoxIcon
			// 
			this.pictureBoxIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxIcon.Location = new System.Drawing.Point(120, 36);
			this.pictureBoxIcon.Name = "pictureBoxIcon";
			this.pictureBoxIcon.Size = new System.Drawing.Size(32, 32);
			this.pictureBoxIcon.TabIndex = 2;
			this.pictureBoxIcon.TabStop = false;
			this.pictureBoxIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pictureBoxIcon_MouseDoubleClick);
			// 
			// labelIcon
			// 
			this.labelIcon.AutoSize = true;
			this.labelIcon.Location = new System.Drawing.Point(122, 19);
			this.labelIcon.Name = "labelIcon";
			this.labelIcon.Size = new System.Drawing.Size(27, 13);
			this.labelIcon.TabIndex = 1;
			this.labelIcon.Text = "icon";
			// 
			// labelColor
			// 
			this.labelColor.AutoSize = true;
			this.labelColor.Location = new System.Drawing.Point(29, 19);
			this.labelColor.Name = "labelColor";
			this.labelColor.Size = new System.Drawing.Size(30, 13);
			this.labelColor.TabIndex = 0;
			this.labelColor.Text = "color";
			// 
			// Eigen_Command
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(461, 313);
			this.Controls.Add(this.groupBoxColorIcon);
			this.Controls.Add(this.groupBoxAttributes);
			this.Controls.Add(this.groupBoxSequenceProperties);
			this.Controls.Add(this.buttonAbbrechen);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxSize);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "Eigen_Command";
			this.Text = "commandPropertiesHeadline";
			this.Load += new System.EventHandler(this.Eigen_Command_Load);
			this.groupBoxSize.ResumeLayout(false);
			this.groupBoxSize.PerformLayout();
			this.groupBoxAttributes.ResumeLayout(false);
			this.groupBoxAttributes.PerformLayout();
			this.groupBoxSequenceProperties.ResumeLayout(false);
			this.groupBoxSequenceProperties.PerformLayout();
			this.groupBoxColorIcon.ResumeLayout(false);
			this.groupBoxColorIcon.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// füllt alle Textfelder aus dem XML-Knoten
		/// </summary>
		private void fillTextBoxes()
		{
			
			// Only text boxes inside a GroupBox are visited, and every text box on this form sits
			// in a group box. Attributes missing from the node leave their box at its designer
			// default, which is empty.
			foreach (Control c in this.Controls)
				if (c is GroupBox)
					foreach (Control ctrl in c.Controls)
						if (ctrl is TextBox)
							if (node.Attributes[getNameByTextBox((TextBox)ctrl)] != null)
								ctrl.Text = node.Attributes[getNameByTextBox((TextBox)ctrl)].InnerText;
		}

		/// <summary>
		/// gibt eine Textbox-Instanze anhand eines Attribut-Namens zurück
		/// </summary>
		/// <param name="name">Name des Attributs ("upsequence" usw.)</param>
		/// <returns>gefragte TextBox</returns>
		private TextBox getTextBoxByName(string name)
		{	
			switch (name)
			{
				case "downsequence":
					return this.textBoxDownsequence;
				case "upsequence":
					return this.textBoxUpsequence;
				case "clicksequence":
					return this.textBoxClicksequence;
				case "action":
					return this.textBoxAction;
				case "name":
					return this.textBoxName;
				case "caption":
					return this.textBoxCaption;
				case "top":
					return this.textBoxTop;
				case "left":
					return this.textBoxLeft;
				case "height":
					return this.textBoxHeight;
				case "width":
					return this.textBoxWidth;
				default :
					return null;
			}
		}

		/// <summary>
		/// gibt einen Textboxnamen in XML-Umsetzung zurück
		/// </summary>
		/// <param name="box">Textbox, wessen Normname verlangt ist</param>
		/// <returns>Normname der Textbox</returns>
		private string getNameByTextBox(TextBox box)
		{
			// This maps a text box to its XML attribute name by reference. It is the inverse of
			// getTextBoxByName, so a new field must be added to both.
			if (this.textBoxDownsequence.Equals(box))
				return "downsequence";
			else if (this.textBoxUpsequence.Equals(box))
				return "upsequence";
			else if (this.textBoxClicksequence.Equals(box))
				return "clicksequence";
			else if (this.textBoxAction.Equals(box))
				return "action";
			else if (this.textBoxName.Equals(box))
				return "name";
			else if (this.textBoxCaption.Equals(box))
				return "caption";
			else if (this.textBoxTop.Equals(box))
				return "top";
			else if (this.textBoxLeft.Equals(box))
				return "left";
			else if (this.textBoxHeight.Equals(box))
				return "height";
			else if (this.textBoxWidth.Equals(box))
				return "width";
			else return null;
		}

		/// <summary>
		/// promüft die korrekte Eingabe der Textfelder und gibt true, 
		/// wenn diese korrekt sind
		/// </summary>
		/// <returns>Wachr/Falsch Eingabe korrekt ist</returns>
		private bool checkInput()
		{
			// Top, left and caption are required. Height and width may stay empty, in which case
			// OK removes those attributes.
			if (textBoxTop.Text.Equals("") || textBoxLeft.Text.Equals(""))
			{
				MessageBox.Show(language.GetTranslation("messageBoxTopAndLeftNotEmpty"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			if (textBoxCaption.Text.Equals(""))
			{
				MessageBox.Show(language.GetTranslation("messageBoxCaptionNotEmpty"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			// Each non-empty size field must parse as a base-10 Int32. For example, "12a" or
			// "99999999999" throws, the bare catch reports it, and nothing is saved.
			foreach (Control box in groupBoxSize.Controls)
				if (box is TextBox && !box.Text.Equals(""))
					try {Convert.ToInt32(box.Text, 10); }
					catch 
					{
						MessageBox.Show(language.GetTranslation("messageBoxCorrectNumbers"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return false;
					}

			return true;
		}

		#region Events
		//Events
		private void buttonAbbrechen_Click(object sender, System.EventArgs e)
		{
			// buttonAbbrechen also carries DialogResult.Cancel, so a caller using ShowDialog sees
			// Cancel, and the node is left unchanged.
			Close();
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Nothing is written unless every check passes, so a rejected input leaves the node
			// exactly as it was loaded.
			if (checkInput())
			{
				//Änderungen in die XML-Datei schreiben
				fillAttribute("color", labelColorVal.Text);
				fillAttribute("icon", labelIconFile.Text);
				// Every grouped text box is written, including empty ones, so clearing a field
				// deletes its attribute rather than keeping the old value.
				foreach (Control c in Controls)
					if (c is GroupBox)
						foreach (Control ctrl in c.Controls)
							if (ctrl is TextBox)
								fillAttribute(getNameByTextBox((TextBox)ctrl), ctrl.Text);

				// The document is refreshed and marked as changed only after all attributes are
				// written.
				ddf.refresh();
				ddf.isChanged = true;

				this.Close();
			}
		}

		private void fillAttribute(string Attribute, string innerText)
		{
			// There are three cases: an existing attribute with text is overwritten, an existing
			// attribute with empty text is removed, and a missing attribute with text is appended
			// and then filled. A missing attribute with empty text is left alone.
			if (node.Attributes[Attribute] != null && !innerText.Equals("")) 		//wenn Element existiert und Text vorhanden ist:
			{
				node.Attributes[Attribute].InnerText = innerText;	//Elementwert wird auf Textboxtext gesetzt
			}
			else if (node.Attributes[Attribute] != null && innerText.Equals("")) 	//wenn Element existiert, aber Text nicht vorhanden ist:
			{
				node.Attributes.RemoveNamedItem(Attribute);							//Element wird gelöscht
			}
			else if (node.Attributes[Attribute] == null && !innerText.Equals("")) 	//wenn Element existiert nicht, aber Textbox nicht leer ist:
			{
				// The new attribute is created through ddf and appended first, so the indexer
				// lookup on the next line finds it by name.
				node.Attributes.Append(ddf.getNewAttribute(Attribute));				//neues Element wird eingefügt
				node.Attributes[Attribute].InnerText = innerText;					//Elementinhalt = Textbox-Text
			}
		}

		/// <summary>
		/// Wird beim Laden des Formulars aufgerufen.
		/// </summary>
		private void Eigen_Command_Load(object sender, System.EventArgs e)
		{
			// With no node, the form opens with every field empty.
			if (node != null)
			{
				fillTextBoxes();
				if (node.Attributes["icon"] != null)
				{
					// The preview uses the image already held by the Command, not a fresh load of
					// the file named in the attribute.
					this.pictureBoxIcon.Image = control.Image;
					this.labelIconFile.Text = node.Attributes["icon"].InnerText;
				}
				if(node.Attributes["color"] != null)
				{
					// This expects the form "#RRGGBB". For "#1a2b3c", the pairs "1a", "2b" and
					// "3c" parse as hex to R=26, G=43, B=60. A shorter string makes Substring
					// throw.
					string color = node.Attributes["color"].InnerText;
					int R = Convert.ToInt32(color.Substring(1,2),16);
					int G = Convert.ToInt32(color.Substring(3,2),16);
					int B = Convert.ToInt32(color.Substring(5,2),16);
					this.panelColor.BackColor = Color.FromArgb (R,G,B);
					this.labelColorVal.Text = node.Attributes["color"].InnerText;
				}
			}
		}

		private void menuLibrary_Click(object sender, System.EventArgs e)
		{
			// This handler is shared by the context-menu item and the three "..." buttons. For the
			// menu item, sender matches no button, so the target stays as set by the preceding
			// MouseDown on the text box.
			checkButton(sender);	//bestimmt, auf welch' Textbox der Button zugehört

			// The library file is looked up in the application's startup folder. When it is
			// absent, an error box is shown and the field is unchanged.
			if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\code.xcq"))
			{
				DDF_ProcedureLibrary dialog;
				dialog = new DDF_ProcedureLibrary("sequence", language.LanguageName);

				language.TranslateAllControlls(dialog, dialog.toolTip1);

				dialog.ShowDialog();

				// The chosen procedure is read before Dispose. A null result, meaning the library
				// dialog was closed without a choice, leaves the text box unchanged.
				XmlNode chosenProcedure = dialog.getChosenProcedure();
				dialog.Dispose();
				
				if (chosenProcedure != null)
					this.actualKlickedTextBox.Text = chosenProcedure.InnerText;
			}
			else
				MessageBox.Show(language.GetTranslation("messageBoxProcedures_xcqNotFound"), 
								language.GetTranslation("messageBoxFileNotFound"), 
								MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}

		/// <summary>
		/// prüft, welcher Button gedrückt wurde
		/// </summary>
		/// <param name="sender">Button-Instanz</param>
		private void checkButton(object sender)
		{
			// A sender that matches none of the three buttons leaves actualKlickedTextBox as it
			// was.
			if (sender.Equals(this.buttonDownsequence))
				actualKlickedTextBox = this.textBoxDownsequence;
			else if (sender.Equals(this.buttonUpsequence))
				actualKlickedTextBox = this.textBoxUpsequence;
			else if (sender.Equals(this.buttonClicksequenz))
				actualKlickedTextBox = this.textBoxClicksequence;
		}

		private void textBoxSequence_MouseDown(object sender, MouseEventArgs e)
		{
			// Any mouse button records the box, and the right-button press that opens the context
			// menu comes before its menu click.
			actualKlickedTextBox = (TextBox)sender;
		}


		/// <summary>
		/// Wird ausgelöst, wenn die Farb-Labelfarbe geändert werden soll
		/// </summary>
		private void panelColor_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// A left double-click picks a new colour, and a right double-click clears it.
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				ColorDialog dialog = new ColorDialog();
				dialog.AnyColor = true;
				dialog.AllowFullOpen = true;
				dialog.FullOpen = true;

				if (dialog.ShowDialog() == DialogResult.OK)
				{
					this.panelColor.BackColor = dialog.Color;
					// Each channel is written as two lowercase hex digits. For example, R=10,
					// G=255, B=0 gives "a", "ff", "0", which are padded to "#0aff00"; Load parses
					// this format back.
					this.labelColorVal.Text = "#" + Convert.ToString(dialog.Color.R,16).PadLeft(2,'0')
						+ Convert.ToString(dialog.Color.G,16).PadLeft(2,'0')
						+ Convert.ToString(dialog.Color.B,16).PadLeft(2,'0');
				}
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// An empty value makes OK remove the colour attribute, and the swatch falls back
				// to the group box's background.
				this.labelColorVal.Text = "";
				this.panelColor.BackColor = this.panelColor.Parent.BackColor;
			}
		}

		/// <summary>
		/// Wird ausgelöst, wenn die Icon-Picturebox bearbeitet werden soll
		/// </summary>
		private void pictureBoxIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// The picture dialog starts in the Icons subfolder of a path derived from the
				// "imageFolderPath" setting, with the current icon file preselected.
				PictureDialog dialog = new PictureDialog(ElementUtil.cdDotDot(save.GetSetting("imageFolderPath")) + "\\Icons",
					this.labelIconFile.Text,save ,language);

				language.TranslateAllControlls(dialog);
				// The dialog is shown only when its folder was found, and it is disposed in either
				// case.
				if (dialog.FolderFound && (dialog.ShowDialog() == DialogResult.OK))
				{
					this.pictureBoxIcon.Image = dialog.Image;
					this.labelIconFile.Text = dialog.FileName;
				}
				dialog.Dispose();
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// Clearing the file name makes OK remove the icon attribute.
				this.labelIconFile.Text = "";
				this.pictureBoxIcon.Image = null; 
			}
		}
		#endregion
	}
}
