/*
 * Lets the user edit the attributes of one slider element of an XML document: twelve text boxes,
 * each tied to one attribute name, are filled from the node on load and written back when OK is
 * pressed. getNameByTextBox is the single mapping from box to attribute name that both directions
 * use, and the loops visit only the text boxes that sit directly inside the form's group boxes.
 * checkInput must pass before any attribute is touched. After a write the shared XMLUtil is
 * refreshed and flagged as changed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DDFCreator.Utils;
using System.Xml;
using System.Resources;

namespace DDFCreator.ControlWindows
{
	/// <summary>
	/// Zusammenfassung für Eigen_Slider.
	/// </summary>
	public class Eigen_Slider : System.Windows.Forms.Form
	{
		#region "Member"
		private System.Windows.Forms.GroupBox groupBoxSize;
		private System.Windows.Forms.GroupBox groupBoxAttributes;
		private System.Windows.Forms.Label labelHeight;
		private System.Windows.Forms.TextBox textBoxHeight;
		private System.Windows.Forms.TextBox textBoxWidth;
		private System.Windows.Forms.Label labelWidth;
		private System.Windows.Forms.TextBox textBoxChannel;
		private System.Windows.Forms.Label labelChannel;
		private System.Windows.Forms.TextBox textBoxAction;
		private System.Windows.Forms.Label labelAction;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.GroupBox groupBoxSliderProperties;
		private System.Windows.Forms.TextBox textBoxLargechange;
		private System.Windows.Forms.Label labelLargechange;
		private System.Windows.Forms.TextBox textBoxSmallchange;
		private System.Windows.Forms.Label labelSmallchange;
		private System.Windows.Forms.TextBox textBoxTickfreq;
		private System.Windows.Forms.Label labelTickfreq;
		private System.Windows.Forms.TextBox textBoxStartvalue;
		private System.Windows.Forms.Label labelStartvalue;
		private System.Windows.Forms.TextBox textBoxEndvalue;
		private System.Windows.Forms.Label labelEndvalue;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonAbbrechen;
		private System.Windows.Forms.TextBox textBoxLeft;
		private System.Windows.Forms.Label labelLeft;
		private System.Windows.Forms.TextBox textBoxTop;
		private System.Windows.Forms.Label labelTop;
		public System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The slider element whose attributes are read on load and changed in place on OK; edits
		/// go straight into this node rather than into a copy made here.
		/// </summary>
		private XmlNode node;
		/// <summary>
		/// Shared document helper: it creates new attributes, supplies the channel limit used in
		/// validation, and is refreshed and marked changed after a successful save.
		/// </summary>
		private XMLUtil ddf;
		/// <summary>
		/// Gives the translated texts for the validation message boxes.
		/// </summary>
		private MultiLanguageHelper language;
		#endregion
		/// <summary>
		/// The fields are set before InitializeComponent, so they are ready by the time the Load
		/// event reads them.
		/// </summary>
		public Eigen_Slider(XmlNode newNode, XMLUtil newUtil, MultiLanguageHelper newLanguage)
		{
			node = newNode;
			ddf = newUtil;
			language = newLanguage;
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns toolTip1, so disposing it also frees the tooltip.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region "Windows Form Designer erstellter Code"
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBoxSize = new System.Windows.Forms.GroupBox();
			this.textBoxWidth = new System.Windows.Forms.TextBox();
			this.labelWidth = new System.Windows.Forms.Label();
			this.textBoxHeight = new System.Windows.Forms.TextBox();
			this.labelHeight = new System.Windows.Forms.Label();
			this.textBoxLeft = new System.Windows.Forms.TextBox();
			this.labelLeft = new System.Windows.Forms.Label();
			this.textBoxTop = new System.Windows.Forms.TextBox();
			this.labelTop = new System.Windows.Forms.Label();
			this.groupBoxAttributes = new System.Windows.Forms.GroupBox();
			this.textBoxStartvalue = new System.Windows.Forms.TextBox();
			this.labelStartvalue = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxAction = new System.Windows.Forms.TextBox();
			this.labelAction = new System.Windows.Forms.Label();
			this.textBoxChannel = new System.Windows.Forms.TextBox();
			this.labelChannel = new System.Windows.Forms.Label();
			this.textBoxEndvalue = new System.Windows.Forms.TextBox();
			this.labelEndvalue = new System.Windows.Forms.Label();
			this.groupBoxSliderProperties = new System.Windows.Forms.GroupBox();
			this.textBoxLargechange = new System.Windows.Forms.TextBox();
			this.labelLargechange = new System.Windows.Forms.Label();
			this.textBoxSmallchange = new System.Windows.Forms.TextBox();
			this.labelSmallchange = new System.Windows.Forms.Label();
			this.textBoxTickfreq = new System.Windows.Forms.TextBox();
			this.labelTickfreq = new System.Windows.Forms.Label();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonAbbrechen = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBoxSize.SuspendLayout();
			this.groupBoxAttributes.SuspendLayout();
			this.groupBoxSliderProperties.SuspendLayout();
			this.SuspendLayout();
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
			this.groupBoxSize.Location = new System.Drawing.Point(232, 8);
			this.groupBoxSize.Name = "groupBoxSize";
			this.groupBoxSize.Size = new System.Drawing.Size(184, 152);
			this.groupBoxSize.TabIndex = 0;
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
			// groupBoxAttributes
			// 
			this.groupBoxAttributes.Controls.Add(this.textBoxName);
			this.groupBoxAttributes.Controls.Add(this.labelName);
			this.groupBoxAttributes.Controls.Add(this.textBoxChannel);
			this.groupBoxAttributes.Controls.Add(this.labelChannel);
			this.groupBoxAttributes.Controls.Add(this.textBoxAction);
			this.groupBoxAttributes.Controls.Add(this.labelAction);
			this.groupBoxAttributes.Controls.Add(this.textBoxStartvalue);
			this.groupBoxAttributes.Controls.Add(this.labelStartvalue);
			this.groupBoxAttributes.Controls.Add(this.textBoxEndvalue);
			this.groupBoxAttributes.Controls.Add(this.labelEndvalue);
			this.groupBoxAttributes.Location = new System.Drawing.Point(16, 120);
			this.groupBoxAttributes.Name = "groupBoxAttributes";
			this.groupBoxAttributes.Size = new System.Drawing.Size(208, 160);
			this.groupBoxAttributes.TabIndex = 1;
			this.groupBoxAttributes.TabStop = false;
			this.groupBoxAttributes.Text = "groupBoxAttributes";
			// 
			// textBoxStartvalue
			// 
			this.textBoxStartvalue.Location = new System.Drawing.Point(80, 101);
			this.textBoxStartvalue.Name = "textBoxStartvalue";
			this.textBoxStartvalue.Size = new System.Drawing.Size(120, 20);
			this.textBoxStartvalue.TabIndex = 9;
			this.textBoxStartvalue.Text = "";
			// 
			// labelStartvalue
			// 
			this.labelStartvalue.Location = new System.Drawing.Point(8, 101);
			this.labelStartvalue.Name = "labelStartvalue";
			this.labelStartvalue.Size = new System.Drawing.Size(56, 16);
			this.labelStartvalue.TabIndex = 8;
			this.labelStartvalue.Text = "startvalue";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(80, 72);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(120, 20);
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
			this.textBoxAction.Location = new System.Drawing.Point(80, 43);
			this.textBoxAction.Name = "textBoxAction";
			this.textBoxAction.Size = new System.Drawing.Size(120, 20);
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
			this.textBoxChannel.Location = new System.Drawing.Point(80, 16);
			this.textBoxChannel.Name = "textBoxChannel";
			this.textBoxChannel.Size = new System.Drawing.Size(120, 20);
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
			// textBoxEndvalue
			// 
			this.textBoxEndvalue.Location = new System.Drawing.Point(80, 130);
			this.textBoxEndvalue.Name = "textBoxEndvalue";
			this.textBoxEndvalue.Size = new System.Drawing.Size(120, 20);
			this.textBoxEndvalue.TabIndex = 10;
			this.textBoxEndvalue.Text = "";
			// 
			// labelEndvalue
			// 
			this.labelEndvalue.Location = new System.Drawing.Point(8, 130);
			this.labelEndvalue.Name = "labelEndvalue";
			this.labelEndvalue.Size = new System.Drawing.Size(56, 16);
			this.labelEndvalue.TabIndex = 9;
			this.labelEndvalue.Text = "endvalue";
			// 
			// groupBoxSliderProperties
			// 
			this.groupBoxSliderProperties.Controls.Add(this.textBoxTickfreq);
			this.groupBoxSliderProperties.Controls.Add(this.labelTickfreq);
			this.groupBoxSliderProperties.Controls.Add(this.textBoxSmallchange);
			this.groupBoxSliderProperties.Controls.Add(this.labelSmallchange);
			this.groupBoxSliderProperties.Controls.Add(this.textBoxLargechange);
			this.groupBoxSliderProperties.Controls.Add(this.labelLargechange);
			this.groupBoxSliderProperties.Location = new System.Drawing.Point(16, 8);
			this.groupBoxSliderProperties.Name = "groupBoxSliderProperties";
			this.groupBoxSliderProperties.Size = new System.Drawing.Size(208, 104);
			this.groupBoxSliderProperties.TabIndex = 8;
			this.groupBoxSliderProperties.TabStop = false;
			this.groupBoxSliderProperties.Text = "groupBoxSlider";
			// 
			// textBoxLargechange
			// 
			this.textBoxLargechange.Location = new System.Drawing.Point(80, 72);
			this.textBoxLargechange.Name = "textBoxLargechange";
			this.textBoxLargechange.Size = new System.Drawing.Size(120, 20);
			this.textBoxLargechange.TabIndex = 7;
			this.textBoxLargechange.Text = "";
			// 
			// labelLargechange
			// 
			this.labelLargechange.Location = new System.Drawing.Point(8, 72);
			this.labelLargechange.Name = "labelLargechange";
			this.labelLargechange.Size = new System.Drawing.Size(72, 16);
			this.labelLargechange.TabIndex = 6;
			this.labelLargechange.Text = "largechange";
			// 
			// textBoxSmallchange
			// 
			this.textBoxSmallchange.Location = new System.Drawing.Point(80, 43);
			this.textBoxSmallchange.Name = "textBoxSmallchange";
			this.textBoxSmallchange.Size = new System.Drawing.Size(120, 20);
			this.textBoxSmallchange.TabIndex = 5;
			this.textBoxSmallchange.Text = "";
			// 
			// labelSmallchange
			// 
			this.labelSmallchange.Location = new System.Drawing.Point(8, 42);
			this.labelSmallchange.Name = "labelSmallchange";
			this.labelSmallchange.Size = new System.Drawing.Size(72, 16);
			this.labelSmallchange.TabIndex = 4;
			this.labelSmallchange.Text = "smallchange";
			// 
			// textBoxTickfreq
			// 
			this.textBoxTickfreq.Location = new System.Drawing.Point(80, 16);
			this.textBoxTickfreq.Name = "textBoxTickfreq";
			this.textBoxTickfreq.Size = new System.Drawing.Size(120, 20);
			this.textBoxTickfreq.TabIndex = 3;
			this.textBoxTickfreq.Text = "";
			// 
			// labelTickfreq
			// 
			this.labelTickfreq.Location = new System.Drawing.Point(8, 16);
			this.labelTickfreq.Name = "labelTickfreq";
			this.labelTickfreq.Size = new System.Drawing.Size(48, 16);
			this.labelTickfreq.TabIndex = 2;
			this.labelTickfreq.Text = "tickfreq";
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(256, 184);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(120, 32);
			this.buttonOK.TabIndex = 9;
			this.buttonOK.Text = "controlOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonAbbrechen
			// 
			this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAbbrechen.Location = new System.Drawing.Point(256, 240);
			this.buttonAbbrechen.Name = "buttonAbbrechen";
			this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
			this.buttonAbbrechen.TabIndex = 10;
			this.buttonAbbrechen.Text = "controlCancel";
			this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
			// 
			// Eigen_Slider
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(430, 292);
			this.Controls.Add(this.buttonAbbrechen);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxAttributes);
			this.Controls.Add(this.groupBoxSize);
			this.Controls.Add(this.groupBoxSliderProperties);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "Eigen_Slider";
			this.Text = "sliderPropertiesHeadline";
			this.Load += new System.EventHandler(this.Eigen_Slider_Load);
			this.groupBoxSize.ResumeLayout(false);
			this.groupBoxAttributes.ResumeLayout(false);
			this.groupBoxSliderProperties.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// With a null node the boxes stay empty.
		/// </summary>
		private void Eigen_Slider_Load(object sender, System.EventArgs e)
		{
			if(node != null)
			{
				fillTextBoxes();
			}
		}

		/// <summary>
		/// Searches only one level deep (form, then group box, then control), which is enough
		/// because InitializeComponent puts all twelve text boxes directly into group boxes.
		/// </summary>
		private void fillTextBoxes()
		{
			foreach(System.Windows.Forms.Control control in this.Controls)
			{//alle Group Boxen durchsuchen
				if(control is System.Windows.Forms.GroupBox)
				{
					foreach(System.Windows.Forms.Control textBox in control.Controls)
					{//alle Textboxen durchsuchen
						if(textBox is System.Windows.Forms.TextBox)
						{
							// A box whose attribute is missing keeps its empty text, so the user
							// sees no value for that attribute.
							if(node.Attributes[getNameByTextBox((System.Windows.Forms.TextBox)textBox)] != null)
							{//Text in der Textbox setzen
								textBox.Text = node.Attributes[getNameByTextBox((System.Windows.Forms.TextBox)textBox)].InnerText;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The button also carries DialogResult.Cancel; nothing is written to the node on this
		/// path.
		/// </summary>
		private void buttonAbbrechen_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Each box leads to one of three outcomes, based on whether the attribute exists and
		/// whether the box is empty: update, remove or add. A missing attribute with an empty box
		/// is left alone. For example, clearing the tickfreq box removes an existing tickfreq
		/// attribute, while the required fields can never be removed because checkInput rejects
		/// them empty.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
				if(checkInput())
				{
					foreach(System.Windows.Forms.Control control in this.Controls)
					{
						//alle Group Boxen durchsuchen
						if(control is System.Windows.Forms.GroupBox)
						{
							foreach(System.Windows.Forms.Control textBox in control.Controls)
							{
								//alle Textboxen durchsuchen
								if(textBox is System.Windows.Forms.TextBox)
								{
									// Empty means exactly "", so a box holding only spaces counts
									// as a value and is written.
									if(node.Attributes[getNameByTextBox((System.Windows.Forms.TextBox)textBox)] != null && !((TextBox) textBox).Text.Equals(""))
									{
										//Namen der Attribute herausfinden und Werte ändern
										node.Attributes[getNameByTextBox((System.Windows.Forms.TextBox)textBox)].InnerText = textBox.Text;
									}
									else if(node.Attributes[getNameByTextBox((System.Windows.Forms.TextBox)textBox)] != null && ((TextBox)textBox).Text.Equals(""))
									{//Attribut ist bereits vorhanden,aber leere Textbox-Eintrag,vorhandendes Attribut wird gelöscht
										// Removing by name lets an attribute be dropped just by
										// clearing its box.
										node.Attributes.RemoveNamedItem(getNameByTextBox((System.Windows.Forms.TextBox)textBox));
									}
									else if(node.Attributes[getNameByTextBox((System.Windows.Forms.TextBox)textBox)] == null && !((TextBox)textBox).Text.Equals(""))
									{//Attribut nicht vorhanden,aber Textbox-Eintrag wird hinzugefügt
										// The attribute is created empty by the helper and
										// appended first, then found again by name so its text can
										// be set.
										node.Attributes.Append(ddf.getNewAttribute(getNameByTextBox((System.Windows.Forms.TextBox)textBox)));
										node.Attributes[getNameByTextBox((System.Windows.Forms.TextBox)textBox)].InnerText = textBox.Text;
									}
								}
							}
						}
					}
					// Refresh and flag the document only after all boxes are processed; nothing
					// here runs when validation fails, so the node stays untouched.
					ddf.refresh();
					ddf.isChanged = true;
					Close();
				}
		}

		/// <summary>
		/// Prüft anhand des Namens des Attributs nach der korrespondierenden Textbox und gibt diese zurück
		/// </summary>
		/// <param name="name">Name des Anributknotens (siehe node.attributes['name'])</param>
		/// <returns>textbox für den gegebenen Attributnamen</returns>
		private TextBox getTextBoxByName(string name)
		{
			// Reverse of getNameByTextBox; the two must list the same twelve pairs.
			switch(name)
			{
				case "name":
					return textBoxName;
				case "action":
					return textBoxAction;
				case "height":
					return textBoxHeight;
				case "width":
					return textBoxWidth;
				case "smallchange":
					return textBoxSmallchange;
				case "largechange":
					return textBoxLargechange;
				case "tickfreq":
					return textBoxTickfreq;
				case "channel":
					return textBoxChannel;
				case "startvalue":
					return textBoxStartvalue;
				case "endvalue":
					return textBoxEndvalue;
				case "left":
					return textBoxLeft;
				case "top":
					return textBoxTop;
				default:
					return null;
			}
		}

		/// <summary>
		/// Überprüft anhand der gegebenen Textbox den Namen des Attributs
		/// </summary>
		/// <param name="box">Textbox, dessen Attributnamen gefunden werden soll</param>
		/// <returns>Name des Attributs der Textbox</returns>
		private string getNameByTextBox(TextBox box)
		{
			// Compares against the form's own box references, so the lookup does not depend on the
			// controls' Name properties; any other control yields null.
			if(this.textBoxName.Equals(box))
				return "name";
			else if(this.textBoxAction.Equals(box))
				return "action";
			else if(this.textBoxHeight.Equals(box))
				return "height";
			else if(this.textBoxWidth.Equals(box))
				return "width";
			else if(this.textBoxSmallchange.Equals(box))
				return "smallchange";
			else if(this.textBoxLargechange.Equals(box))
				return "largechange";
			else if(this.textBoxTickfreq.Equals(box))
				return "tickfreq";
			else if(this.textBoxChannel.Equals(box))
				return "channel";
			else if(this.textBoxStartvalue.Equals(box))
				return "startvalue";
			else if(this.textBoxEndvalue.Equals(box))
				return "endvalue";
			else if(this.textBoxLeft.Equals(box))
				return "left";
			else if(this.textBoxTop.Equals(box))
				return "top";
			else return null;

		}

		/// <summary>
		/// Prüft die Eingaben auf Fehler und gibt falls Eingaben falsch sind eine entsprechende MessageBox aus.
		/// </summary>
		/// <returns>wahr falls die eingaben korrekt sind</returns>
		private bool checkInput()
		{
			// The checks run in a fixed order and stop at the first failure, so only one message
			// box is shown per click.
			if(textBoxHeight.Text.Equals("") || textBoxWidth.Text.Equals(""))
			{
				MessageBox.Show(language.GetTranslation("messageBoxHeightAndWidthNotEmpty"),language.GetTranslation("wordError"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}
			else if(textBoxEndvalue.Text.Equals("") || textBoxStartvalue.Text.Equals(""))
			{
				MessageBox.Show(language.GetTranslation("messageBoxStartAndEndvalueNotEmpty"),language.GetTranslation("wordError"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}
			else if(textBoxTop.Text.Equals("") || textBoxLeft.Text.Equals(""))
			{
				MessageBox.Show(language.GetTranslation("messageBoxTopAndLeftNotEmpty"),language.GetTranslation("wordError"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return false;
			}
			else
			{
				// This runs only once the six required boxes are filled; the optional numeric
				// boxes are checked only when they are non-empty.
				foreach(System.Windows.Forms.Control control in this.Controls)
				{
					if(control is System.Windows.Forms.GroupBox)
					{
						foreach(System.Windows.Forms.Control textBox in control.Controls)
						{
							if(textBox is System.Windows.Forms.TextBox)
							{//Überprüfung der Eingaben der Textboxen (kein Text in Numerics, Zahlen nicht kleiner 0)
								// name and action are free text; every other non-empty box must
								// hold a whole number.
								if(!textBox.Equals(textBoxName) && !textBox.Equals(textBoxAction) && !textBox.Text.Equals(""))
								{
									try
									{
										// Parses as base 10, so "12" gives 12 and "-3" gives -3,
										// while "1.5", "abc" or a value outside the Int32 range
										// throws and ends in the catch below.
										int zahl = Convert.ToInt32(textBox.Text,10);
										if(textBox.Equals(textBoxChannel) && zahl < 0)
										{
											MessageBox.Show(language.GetTranslation("messageBoxInputSmallerThan0"),language.GetTranslation("wordError"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
											return false;
										}
										else if(textBox.Equals(textBoxChannel) && zahl > ddf.AvailableChannels)
										{
											// The channel must lie between 0 and
											// AvailableChannels, both ends included; with 16
											// available, 16 passes and 17 is rejected. Other
											// numeric fields may be negative.
											MessageBox.Show(language.GetTranslation("messageBoxChosenChannelWrong"),language.GetTranslation("wordError"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
											return false;
										}
									}
									catch
									{
										MessageBox.Show(language.GetTranslation("messageBoxCorrectNumbers"),language.GetTranslation("wordError"),MessageBoxButtons.OK,MessageBoxIcon.Warning);
										return false;
									}
								}
							}
						}
					}
				}
				// Reached only when every required box is filled and every checked number is
				// valid.
				return true;
			}
		}
	}
}
