/*
 * Edits one dropdown element of the loaded XML document: its "item" child elements become rows of
 * a multi-column list, with each column header's text used as the attribute name, and the form's
 * text boxes are filled from the element's own attributes. Selecting a row shows that row's icon
 * and colour. Double-clicking the icon or colour box writes a new value back into the row. OK
 * validates the text boxes and then the rows, removes every item child, rewrites the attributes,
 * appends fresh item elements in list order, refreshes the document and marks it changed. Cancel
 * writes nothing back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using DDFCreator.Utils;
using DDFCreator.HelpClass;
using DDFCreator.OtherWindows;
using System.IO;

namespace DDFCreator.ControlWindows {
	public class Eigen_Dropdown : Form {
		
		/// <summary>
		/// Document helper, used for settings, zip access, creating nodes and attributes, the
		/// channel limit and change tracking.
		/// </summary>
		private XMLUtil ddf;
		/// <summary>
		/// The element being edited; its item children and its attributes are replaced only when OK
		/// succeeds.
		/// </summary>
		private XmlNode node;
		private MultiLanguageHelper language;
		
		private System.Windows.Forms.Button buttonAbbrechen;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Label labelItems;
		private System.Windows.Forms.GroupBox groupBoxAttributes;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.TextBox textBoxAction;
		private System.Windows.Forms.Label labelAction;
		private System.Windows.Forms.TextBox textBoxChannel;
		private System.Windows.Forms.Label labelChannel;
		private System.Windows.Forms.GroupBox groupBoxSize;
		private System.Windows.Forms.TextBox textBoxWidth;
		private System.Windows.Forms.Label labelWidth;
		private System.Windows.Forms.TextBox textBoxLeft;
		private System.Windows.Forms.Label labelLeft;
		private System.Windows.Forms.TextBox textBoxTop;
		private System.Windows.Forms.Label labelTop;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonDown;
		private System.Windows.Forms.Button buttonUp;
		
		public System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Column header texts double as attribute names on load and save; index 4 holds the icon
		/// file name and index 5 holds the colour string.
		/// </summary>
		private DDFCreator.HelpClass.MultiColumnListView itemListView;
		private System.Windows.Forms.ColumnHeader columnCaption;
		private System.Windows.Forms.ColumnHeader columnValue;
		private System.Windows.Forms.ColumnHeader columnMinValue;
		private System.Windows.Forms.ColumnHeader columnMaxValue;
		private System.Windows.Forms.ColumnHeader columnIcon;
		private System.Windows.Forms.ColumnHeader columnColor;
		private GroupBox groupBoxColorIcon;
		private Label labelIconFile;
		private Label labelColorVal;
		private Panel panelColor;
		private PictureBox pictureBoxIcon;
		private Label labelIcon;
		private Label labelColor;
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// InitializeComponent must run before itemListView is touched; the AutoAdd = true set
		/// there is overridden here, and the icon and colour columns (4 and 5) are locked, since
		/// the double-click handlers fill those cells.
		/// </summary>
		public Eigen_Dropdown (XmlNode newNode, XMLUtil newDDF, MultiLanguageHelper newLanguage) {
			node = newNode;
			ddf = newDDF;
			language = newLanguage;
			InitializeComponent();
			
			itemListView.AutoAdd = false;
			itemListView.lockColumn(4);
			itemListView.lockColumn(5);
			
			itemListView.SelectedIndexChanged += new EventHandler(itemListView_SelectedIndexChanged);
		}
		
		/// <summary>
		/// Acts only when exactly one row is selected. A row can have fewer cells than there are
		/// columns, because loading adds cells only up to the last attribute present. For example,
		/// a row with just caption and value has 2 cells, so only the final branch runs and it
		/// clears both displays.
		/// </summary>
		private void itemListView_SelectedIndexChanged(Object sender, System.EventArgs e) {
			if(itemListView.SelectedItems.Count == 1) {
				ListViewItem item = itemListView.SelectedItems[0];
				ListViewItem.ListViewSubItem iconCell;
				ListViewItem.ListViewSubItem colorCell;
				
				if(item.SubItems.Count > 4) {
					iconCell = item.SubItems[4];
					if(!iconCell.Text.Equals("")) {
						labelIconFile.Text = iconCell.Text;
						
						try {
							string path = ddf.save.GetSetting("imageFolderPath");
							path = ElementUtil.cdDotDot(path) + "\\Icons\\" + iconCell.Text;
							
							Stream io;
							// An icon inside a loaded zip is read from there; otherwise it is read
							// from the file system under the Icons folder next to the configured
							// image folder.
							if(ddf.zipUtil.zipLoaded && ddf.zipUtil.hasFileInZip(iconCell.Text)) {
								io = ddf.zipUtil.getZipFileStream(iconCell.Text);
							}
							else {
								io = System.IO.File.OpenRead(path);
							}
							
							// A missing file or unreadable image throws, and the catch clears both
							// the picture and the file name.
							this.pictureBoxIcon.Image = DDFZipUtil.readImage(io);
						}
						catch(Exception e2) {
							System.Console.WriteLine("Eigen_Dropdown, itemListView_SelectedIndexChanged: " + e2.Message);
							pictureBoxIcon.Image = null;
							labelIconFile.Text = "";
						}
					}
					else {
						pictureBoxIcon.Image = null;
						labelIconFile.Text = "";
					}
					
					// There is no colour cell, so the block below will not run; the colour display
					// is reset here instead.
					if(item.SubItems.Count <= 5) {
						panelColor.BackColor = this.BackColor;
						labelColorVal.Text = "";
					}
				}
				
				if(item.SubItems.Count > 5) {
					colorCell = item.SubItems[5];
					
					try {
						String colorString = colorCell.Text;
						
						// Expects "#rrggbb", for example "#FF8000", giving r=255, g=128, b=0; a
						// shorter or non-hex string throws and is caught below.
						int r = System.Convert.ToInt32(colorString.Substring(1, 2), 16);
						int g = System.Convert.ToInt32(colorString.Substring(3, 2), 16);
						int b = System.Convert.ToInt32(colorString.Substring(5, 2), 16);
						
						panelColor.BackColor = Color.FromArgb(r, g, b);
						labelColorVal.Text = colorCell.Text;
					}
					catch(Exception e2) {
						System.Console.WriteLine("Eigen_Dropdown, itemListView_SelectedIndexChanged: " + e2.Message);
						panelColor.BackColor = this.BackColor;
						labelColorVal.Text = "";
					}
				}
				
				if(item.SubItems.Count <= 4) {
					pictureBoxIcon.Image = null;
					panelColor.BackColor = this.BackColor;
					labelColorVal.Text = "";
					labelIconFile.Text = "";
				}
			}
		}
		
		protected override void Dispose( bool disposing ) {
			if ( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.buttonAbbrechen = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelItems = new System.Windows.Forms.Label();
			this.groupBoxAttributes = new System.Windows.Forms.GroupBox();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.labelName = new System.Windows.Forms.Label();
			this.textBoxAction = new System.Windows.Forms.TextBox();
			this.labelAction = new System.Windows.Forms.Label();
			this.textBoxChannel = new System.Windows.Forms.TextBox();
			this.labelChannel = new System.Windows.Forms.Label();
			this.groupBoxSize = new System.Windows.Forms.GroupBox();
			this.textBoxWidth = new System.Windows.Forms.TextBox();
			this.labelWidth = new System.Windows.Forms.Label();
			this.textBoxLeft = new System.Windows.Forms.TextBox();
			this.labelLeft = new System.Windows.Forms.Label();
			this.textBoxTop = new System.Windows.Forms.TextBox();
			this.labelTop = new System.Windows.Forms.Label();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.buttonNew = new System.Windows.Forms.Button();
			this.buttonDown = new System.Windows.Forms.Button();
			this.buttonUp = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBoxColorIcon = new System.Windows.Forms.GroupBox();
			this.labelIconFile = new System.Windows.Forms.Label();
			this.labelColorVal = new System.Windows.Forms.Label();
			this.panelColor = new System.Windows.Forms.Panel();
			this.pictureBoxIcon = new System.Windows.Forms.PictureBox();
			this.labelIcon = new System.Windows.Forms.Label();
			this.labelColor = new System.Windows.Forms.Label();
			this.itemListView = new DDFCreator.HelpClass.MultiColumnListView();
			this.columnCaption = new System.Windows.Forms.ColumnHeader();
			this.columnValue = new System.Windows.Forms.ColumnHeader();
			this.columnMinValue = new System.Windows.Forms.ColumnHeader();
			this.columnMaxValue = new System.Windows.Forms.ColumnHeader();
			this.columnIcon = new System.Windows.Forms.ColumnHeader();
			this.columnColor = new System.Windows.Forms.ColumnHeader();
			this.groupBoxAttributes.SuspendLayout();
			this.groupBoxSize.SuspendLayout();
			this.groupBoxColorIcon.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonAbbrechen
			// 
			this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAbbrechen.Location = new System.Drawing.Point(413, 430);
			this.buttonAbbrechen.Name = "buttonAbbrechen";
			this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
			this.buttonAbbrechen.TabIndex = 14;
			this.buttonAbbrechen.Text = "controlCancel";
			this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(413, 394);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(120, 32);
			this.buttonOK.TabIndex = 13;
			this.buttonOK.Text = "controlOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// labelItems
			// 
			this.labelItems.Location = new System.Drawing.Point(15, 16);
			this.labelItems.Name = "labelItems";
			this.labelItems.Size = new System.Drawing.Size(32, 16);
			this.labelItems.TabIndex = 15;
			this.labelItems.Text = "Items";
			// 
			// groupBoxAttributes
			// 
			this.groupBoxAttributes.Controls.Add(this.textBoxChannel);
			this.groupBoxAttributes.Controls.Add(this.labelChannel);
			this.groupBoxAttributes.Controls.Add(this.textBoxAction);
			this.groupBoxAttributes.Controls.Add(this.labelAction);
			this.groupBoxAttributes.Controls.Add(this.textBoxName);
			this.groupBoxAttributes.Controls.Add(this.labelName);
			this.groupBoxAttributes.Location = new System.Drawing.Point(384, 120);
			this.groupBoxAttributes.Name = "groupBoxAttributes";
			this.groupBoxAttributes.Size = new System.Drawing.Size(184, 104);
			this.groupBoxAttributes.TabIndex = 17;
			this.groupBoxAttributes.TabStop = false;
			this.groupBoxAttributes.Text = "groupBoxAttributes";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(72, 72);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(104, 20);
			this.textBoxName.TabIndex = 7;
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
			// 
			// labelChannel
			// 
			this.labelChannel.Location = new System.Drawing.Point(8, 16);
			this.labelChannel.Name = "labelChannel";
			this.labelChannel.Size = new System.Drawing.Size(48, 16);
			this.labelChannel.TabIndex = 2;
			this.labelChannel.Text = "channel";
			// 
			// groupBoxSize
			// 
			this.groupBoxSize.Controls.Add(this.textBoxTop);
			this.groupBoxSize.Controls.Add(this.labelTop);
			this.groupBoxSize.Controls.Add(this.textBoxLeft);
			this.groupBoxSize.Controls.Add(this.labelLeft);
			this.groupBoxSize.Controls.Add(this.textBoxWidth);
			this.groupBoxSize.Controls.Add(this.labelWidth);
			this.groupBoxSize.Location = new System.Drawing.Point(384, 16);
			this.groupBoxSize.Name = "groupBoxSize";
			this.groupBoxSize.Size = new System.Drawing.Size(184, 104);
			this.groupBoxSize.TabIndex = 16;
			this.groupBoxSize.TabStop = false;
			this.groupBoxSize.Text = "groupBoxPositionAndSize";
			// 
			// textBoxWidth
			// 
			this.textBoxWidth.Location = new System.Drawing.Point(72, 72);
			this.textBoxWidth.Name = "textBoxWidth";
			this.textBoxWidth.Size = new System.Drawing.Size(88, 20);
			this.textBoxWidth.TabIndex = 3;
			// 
			// labelWidth
			// 
			this.labelWidth.Location = new System.Drawing.Point(8, 72);
			this.labelWidth.Name = "labelWidth";
			this.labelWidth.Size = new System.Drawing.Size(40, 16);
			this.labelWidth.TabIndex = 2;
			this.labelWidth.Text = "width";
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
			// buttonDelete
			// 
			this.buttonDelete.Location = new System.Drawing.Point(488, 366);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(80, 22);
			this.buttonDelete.TabIndex = 19;
			this.buttonDelete.Text = "controlDelete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// buttonNew
			// 
			this.buttonNew.Location = new System.Drawing.Point(488, 338);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(80, 22);
			this.buttonNew.TabIndex = 18;
			this.buttonNew.Text = "controlNew";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// buttonDown
			// 
			this.buttonDown.Location = new System.Drawing.Point(384, 366);
			this.buttonDown.Name = "buttonDown";
			this.buttonDown.Size = new System.Drawing.Size(80, 22);
			this.buttonDown.TabIndex = 21;
			this.buttonDown.Text = "controlDown";
			this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
			// 
			// buttonUp
			// 
			this.buttonUp.Location = new System.Drawing.Point(384, 338);
			this.buttonUp.Name = "buttonUp";
			this.buttonUp.Size = new System.Drawing.Size(80, 22);
			this.buttonUp.TabIndex = 20;
			this.buttonUp.Text = "controlUp";
			this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
			// 
			// groupBoxColorIcon
			// 
			this.groupBoxColorIcon.Controls.Add(this.labelIcon);
			this.groupBoxColorIcon.Controls.Add(this.labelIconFile);
			this.groupBoxColorIcon.Controls.Add(this.pictureBoxIcon);
			this.groupBoxColorIcon.Controls.Add(this.labelColor);
			this.groupBoxColorIcon.Controls.Add(this.labelColorVal);
			this.groupBoxColorIcon.Controls.Add(this.panelColor);
			this.groupBoxColorIcon.Location = new System.Drawing.Point(384, 236);
			this.groupBoxColorIcon.Name = "groupBoxColorIcon";
			this.groupBoxColorIcon.Size = new System.Drawing.Size(184, 96);
			this.groupBoxColorIcon.TabIndex = 23;
			this.groupBoxColorIcon.TabStop = false;
			this.groupBoxColorIcon.Text = "groupBoxColorAndIcon";
			// 
			// labelIconFile
			// 
			this.labelIconFile.Location = new System.Drawing.Point(6, 71);
			this.labelIconFile.Name = "labelIconFile";
			this.labelIconFile.Size = new System.Drawing.Size(83, 19);
			this.labelIconFile.TabIndex = 5;
			this.labelIconFile.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelColorVal
			// 
			this.labelColorVal.Location = new System.Drawing.Point(92, 72);
			this.labelColorVal.Name = "labelColorVal";
			this.labelColorVal.Size = new System.Drawing.Size(84, 19);
			this.labelColorVal.TabIndex = 4;
			this.labelColorVal.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// panelColor
			// 
			this.panelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelColor.Location = new System.Drawing.Point(117, 36);
			this.panelColor.Name = "panelColor";
			this.panelColor.Size = new System.Drawing.Size(32, 32);
			this.panelColor.TabIndex = 3;
			this.panelColor.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.panelColor_MouseDoubleClick);
			// 
			// pictureBoxIcon
			// 
			this.pictureBoxIcon.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBoxIcon.Location = new System.Drawing.Point(33, 36);
			this.pictureBoxIcon.Name = "pictureBoxIcon";
			this.pictureBoxIcon.Size = new System.Drawing.Size(32, 32);
			this.pictureBoxIcon.TabIndex = 2;
			this.pictureBoxIcon.TabStop = false;
			this.pictureBoxIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pictureBoxIcon_MouseDoubleClick);
			// 
			// labelIcon
			// 
			this.labelIcon.AutoSize = true;
			this.labelIcon.Location = new System.Drawing.Point(35, 19);
			this.labelIcon.Name = "labelIcon";
			this.labelIcon.Size = new System.Drawing.Size(27, 13);
			this.labelIcon.TabIndex = 1;
			this.labelIcon.Text = "icon";
			// 
			// labelColor
			// 
			this.labelColor.AutoSize = true;
			this.labelColor.Location = new System.Drawing.Point(117, 19);
			this.labelColor.Name = "labelColor";
			this.labelColor.Size = new System.Drawing.Size(30, 13);
			this.labelColor.TabIndex = 0;
			this.labelColor.Text = "color";
			// 
			// itemListView
			// 
			this.itemListView.AutoAdd = true;
			this.itemListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnCaption,
            this.columnValue,
            this.columnMinValue,
            this.columnMaxValue,
            this.columnIcon,
            this.columnColor});
			this.itemListView.FullRowSelect = true;
			this.itemListView.GridLines = true;
			this.itemListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.itemListView.LabelWrap = false;
			this.itemListView.Location = new System.Drawing.Point(15, 35);
			this.itemListView.MultiSelect = false;
			this.itemListView.Name = "itemListView";
			this.itemListView.Size = new System.Drawing.Size(360, 420);
			this.itemListView.TabIndex = 22;
			this.itemListView.UseCompatibleStateImageBehavior = false;
			this.itemListView.View = System.Windows.Forms.View.Details;
			// 
			// columnCaption
			// 
			this.columnCaption.Text = "caption";
			this.columnCaption.Width = 70;
			// 
			// columnValue
			// 
			this.columnValue.Text = "value";
			this.columnValue.Width = 40;
			// 
			// columnMinValue
			// 
			this.columnMinValue.Text = "minvalue";
			// 
			// columnMaxValue
			// 
			this.columnMaxValue.Text = "maxvalue";
			// 
			// columnIcon
			// 
			this.columnIcon.Text = "icon";
			this.columnIcon.Width = 65;
			// 
			// columnColor
			// 
			this.columnColor.Text = "color";
			// 
			// Eigen_Dropdown
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(580, 470);
			this.Controls.Add(this.groupBoxColorIcon);
			this.Controls.Add(this.itemListView);
			this.Controls.Add(this.buttonDown);
			this.Controls.Add(this.buttonUp);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonNew);
			this.Controls.Add(this.groupBoxAttributes);
			this.Controls.Add(this.groupBoxSize);
			this.Controls.Add(this.labelItems);
			this.Controls.Add(this.buttonAbbrechen);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Name = "Eigen_Dropdown";
			this.Text = "dropdownPropertiesHeadline";
			this.Load += new System.EventHandler(this.Eigen_Dropdown_Load);
			this.groupBoxAttributes.ResumeLayout(false);
			this.groupBoxAttributes.PerformLayout();
			this.groupBoxSize.ResumeLayout(false);
			this.groupBoxSize.PerformLayout();
			this.groupBoxColorIcon.ResumeLayout(false);
			this.groupBoxColorIcon.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBoxIcon)).EndInit();
			this.ResumeLayout(false);

		}
		
		#region Event Handler
		
		/// <summary>
		/// Edits exist only in the controls, so closing leaves the XML untouched.
		/// </summary>
		private void buttonAbbrechen_Click(object sender, System.EventArgs e) {
			Close();
		}
		
		
		/// <summary>
		/// Builds one row per item element, taking each column's cell from the attribute named by
		/// that column's header.
		/// </summary>
		private void Eigen_Dropdown_Load(object sender, System.EventArgs e) {
			ListViewItem item;
			foreach(XmlNode node2 in node.ChildNodes) {
				if(node2.NodeType == XmlNodeType.Element && node2.Name.Equals("item")) {
					item = new ListViewItem();
					foreach(ColumnHeader col in itemListView.Columns) {
						if(node2.Attributes[col.Text] != null) {
							// Pads the row with empty cells until col.Index exists; an item with
							// only an icon attribute grows to 5 cells, leaving cells 1 to 3 empty.
							while(!(col.Index < item.SubItems.Count))
								item.SubItems.Add(new ListViewItem.ListViewSubItem());
							
							item.SubItems[col.Index].Text = node2.Attributes[col.Text].InnerText;
						}
					}
					itemListView.Items.Add(item);
				}
			}
			
			// Only text boxes sitting directly inside a group box are filled; each box's attribute
			// name comes from getNameByTextBox.
			foreach(Control control in this.Controls) {
				if(control is GroupBox) {
					foreach(Control control2 in control.Controls) {
						if(control2 is TextBox && node.Attributes[getNameByTextBox((TextBox)control2)] != null) {
							control2.Text = node.Attributes[getNameByTextBox((TextBox)control2)].InnerText;
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Maps each of the six attribute text boxes to its attribute name; any other box yields
		/// null.
		/// </summary>
		private string getNameByTextBox(TextBox box) {
			if(textBoxName.Equals(box))
				return "name";
			else if(textBoxAction.Equals(box))
				return "action";
			else if(textBoxWidth.Equals(box))
				return "width";
			else if(textBoxChannel.Equals(box))
				return "channel";
			else if(textBoxLeft.Equals(box))
				return "left";
			else if(this.textBoxTop.Equals(box))
				return "top";
			return null;
		}
		
		
		/// <summary>
		/// Returns false for the empty string, so callers test for "" separately; "  " gives true,
		/// while " a" and a tab give false.
		/// </summary>
		private bool onlySpace(string text) {
			if(text == "")
				return false;
			
			bool bOnlySpace = true;
			foreach(char c in text) {
				bOnlySpace &= c == ' ';
			}
			return bOnlySpace;
		}
		
		
		/// <summary>
		/// If either check fails, a message has already been shown and the form stays open.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e) {
			if(checkInputTextBox() && checkInputListView()) {
				// Remove Items but no Text
				for(int u = 0; u < node.ChildNodes.Count; u++) {
					XmlNode child = node.ChildNodes[u];
					if(child.NodeType == XmlNodeType.Element && child.Name.Equals("item")) {
						node.RemoveChild(child);
						u--;
					}
				}
				
				// save TextBoxes
				foreach(Control control in this.Controls) {
					if(control is GroupBox) {
						foreach(Control control2 in control.Controls) {
							if(control2 is TextBox) {
								// Four cases: existing attribute and text present, overwrite it;
								// existing and empty, remove it; missing and text present, create
								// it; missing and empty, do nothing.
								if(node.Attributes[getNameByTextBox((TextBox)control2)] != null && !control2.Text.Equals(""))
									node.Attributes[getNameByTextBox((TextBox)control2)].InnerText = control2.Text;
								
								else if(node.Attributes[getNameByTextBox((TextBox)control2)] != null && control2.Text.Equals(""))
									node.Attributes.RemoveNamedItem(getNameByTextBox((TextBox)control2));
								
								else if(node.Attributes[getNameByTextBox((TextBox)control2)] == null && !control2.Text.Equals("")) {
									// The new attribute is appended first and then given its value
									// through the collection lookup.
									node.Attributes.Append(ddf.getNewAttribute(getNameByTextBox((TextBox)control2)));
									node.Attributes[getNameByTextBox((TextBox)control2)].InnerText = control2.Text;
								}
							}
						}
					}
				}
				
				// Items are rebuilt in the list's current order, so Up/Down moves decide the saved
				// order.
				for(int i = 0; i < this.itemListView.Items.Count; i++) {
					ListViewItem item = this.itemListView.Items[i];
					XmlNode itemNode = ddf.getNewNode("item");
					
					foreach(ColumnHeader col in itemListView.Columns) {
						// Columns past the row's last cell are skipped, and empty or all-space
						// cells produce no attribute.
						if(col.Index < item.SubItems.Count) {
							XmlAttribute attr = ddf.getNewAttribute(col.Text);
							attr.InnerText = item.SubItems[col.Index].Text;
							if(!attr.InnerText.Equals("") && !onlySpace(attr.InnerText))
								itemNode.Attributes.Append(attr);
						}
					}
					
					// New items go after whatever non-item children remained.
					node.AppendChild(itemNode);
				}
				
				// close
				ddf.refresh();
				ddf.isChanged = true;
				Close();
			}
		}
		
		
		/// <summary>
		/// The new row has only the caption cell, so OK rejects it until a value is entered.
		/// </summary>
		private void buttonNew_Click(object sender, System.EventArgs e) {
			itemListView.Items.Add(new ListViewItem("item"));
		}
		
		
		/// <summary>
		/// Moving the row at index 2 removes it and reinserts it at 1; the top row stays put, but
		/// its selection and focus are restored either way.
		/// </summary>
		private void buttonUp_Click(object sender, System.EventArgs e) {
			if(itemListView.SelectedItems.Count == 1) {
				ListViewItem item = itemListView.SelectedItems[0];
				int index = item.Index;
				if(index > 0) {
					itemListView.Items.RemoveAt(index);
					itemListView.Items.Insert(index - 1, item);
				}
				item.Selected = true;
				itemListView.Select();
			}
			else
				MessageBox.Show(language.GetTranslation("messageBoxChooseItem"), language.GetTranslation("messageBoxInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		
		
		/// <summary>
		/// Mirror of buttonUp_Click; the last row is not moved.
		/// </summary>
		private void buttonDown_Click(object sender, System.EventArgs e) {
			if(itemListView.SelectedItems.Count == 1) {
				ListViewItem item = itemListView.SelectedItems[0];
				int index = item.Index;
				if(index < itemListView.Items.Count - 1) {
					itemListView.Items.RemoveAt(index);
					itemListView.Items.Insert(index + 1, item);
				}
				item.Selected = true;
				itemListView.Select();
			}
			else
				MessageBox.Show(language.GetTranslation("messageBoxChooseItem"), language.GetTranslation("messageBoxInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		
		
		/// <summary>
		/// With no selection, nothing happens and no message is shown.
		/// </summary>
		private void buttonDelete_Click(object sender, System.EventArgs e) {
			if(itemListView.SelectedIndices.Count == 1)
				itemListView.Items.RemoveAt(itemListView.SelectedIndices[0]);
		}
		
		
		/// <summary>
		/// Stops at the first invalid box, showing one warning and returning false.
		/// </summary>
		private bool checkInputTextBox() {
			int number;
			
			foreach(Control group in this.Controls) {
				if(group is GroupBox) {
					foreach(Control text in group.Controls) {
						if(text is TextBox) {
							// All three position and size fields are required; top and left share
							// one message, width has its own.
							if(group.Equals(groupBoxSize) && text.Text.Equals("")) {
								if(text.Equals(textBoxTop) || text.Equals(textBoxLeft))
									MessageBox.Show(language.GetTranslation("messageBoxTopAndLeftNotEmpty"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
								else
									MessageBox.Show(language.GetTranslation("messageBoxWidthNotEmpty"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
								return false;
							}
							
							// Channel, top, left and width must parse as base-10 integers when
							// filled; action and name are free text, and an empty channel passes.
							if(!text.Equals(textBoxAction) && !text.Equals(textBoxName) && !text.Text.Equals("")) {
								try {
									number = System.Convert.ToInt32(text.Text, 10);
									
									// Channel must lie in 0..AvailableChannels inclusive: with 8
									// available, "8" passes and "9" or "-1" fail.
									if(text.Equals(textBoxChannel) && number < 0) {
										MessageBox.Show(language.GetTranslation("messageBoxInputSmallerThan0"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
										return false;
									}
									
									if(text.Equals(textBoxChannel) && number > ddf.AvailableChannels) {
										MessageBox.Show(language.GetTranslation("messageBoxChosenChannelWrong"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
										return false;
									}
								}
								catch {
									// Reached for non-numeric text and for values outside the int
									// range.
									MessageBox.Show(language.GetTranslation("messageBoxCorrectNumbers"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
									return false;
								}
							}
						}
					}
				}
			}
			return true;
		}
		
		
		/// <summary>
		/// Pads every row to at least 4 cells, which changes the rows themselves. Caption and value
		/// must be non-blank, and value must be an integer; the min and max cells are not checked.
		/// </summary>
		private bool checkInputListView() {
			foreach(ListViewItem item in this.itemListView.Items) {
				while(item.SubItems.Count < 4)
					item.SubItems.Add(new ListViewItem.ListViewSubItem());
				
				for(int e = 0; e < item.SubItems.Count; e++) {
					if(e <= 1) {
						// prüfen ob something geschrieben wurde
						String something = item.SubItems[e].Text;
						if(something.Equals("") || onlySpace(something)) {
							MessageBox.Show(language.GetTranslation("messageBoxUnfilledFields"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							// Focuses the list and selects the offending row so the user can see
							// which one failed.
							this.itemListView.Select();
							item.Selected = true;
							return false;
						}
					}
					
					if(e == 1) {
						// Zahlen prüfen
						try {
							System.Convert.ToInt32(item.SubItems[e].Text, 10);
						}
						catch {
							MessageBox.Show(language.GetTranslation("messageBoxCorrectNumbers"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
							this.itemListView.Select();
							item.Selected = true;
							return false;
						}
					}
				}
			}
			return true;
		}
		
		
		/// <summary>
		/// A left double-click picks a colour and a right double-click clears it; both need exactly
		/// one selected row.
		/// </summary>
		private void panelColor_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
			if(itemListView.SelectedItems.Count == 1) {
				if(e.Button == MouseButtons.Left) {
					// Left-Click Single
					ColorDialog colorDialog = new ColorDialog();
					colorDialog.AnyColor = true;
					colorDialog.AllowFullOpen = true;
					colorDialog.FullOpen = true;
					
					if(colorDialog.ShowDialog() == DialogResult.OK) {
						panelColor.BackColor = colorDialog.Color;
						// Builds lowercase, zero-padded hex: R=10, G=255, B=0 gives "#0aff00", the
						// format the selection handler parses back.
						labelColorVal.Text = "#" + System.Convert.ToString(colorDialog.Color.R, 16).PadLeft(2, '0')
							+ System.Convert.ToString(colorDialog.Color.G, 16).PadLeft(2, '0')
							+ System.Convert.ToString(colorDialog.Color.B, 16).PadLeft(2, '0');
					}
				}
				else if(e.Button == MouseButtons.Right) {
					// Right-Click Single
					labelColorVal.Text = "";
					// Uses the group box background, not the form's, as the "no colour" look.
					panelColor.BackColor = panelColor.Parent.BackColor;
				}
				
				// The label is copied into cell 5 even when the dialog was cancelled, in which
				// case the cell keeps the label's current value.
				ListViewItem item = itemListView.SelectedItems[0];
				while(item.SubItems.Count < 6)
					item.SubItems.Add(new ListViewItem.ListViewSubItem());
				
				item.SubItems[5].Text = labelColorVal.Text;
			}
			else
				MessageBox.Show(language.GetTranslation("messageBoxChooseItem"), language.GetTranslation("messageBoxInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		
		
		/// <summary>
		/// A left double-click picks an icon file and a right double-click clears it; the file name
		/// is stored in cell 4.
		/// </summary>
		private void pictureBoxIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e) {
			if(itemListView.SelectedItems.Count == 1) {
				if(e.Button == MouseButtons.Left) {
					String foldPath = ElementUtil.cdDotDot(ddf.save.GetSetting("imageFolderPath")) + "\\Icons";
					DDFCreator.OtherWindows.PictureDialog iconDialog = new DDFCreator.OtherWindows.PictureDialog(foldPath, labelIconFile.Text, ddf.save, language);
					
					language.TranslateAllControlls(iconDialog);
					
					// The dialog is shown only if its folder was found; otherwise the current icon
					// is kept.
					if(iconDialog.FolderFound && iconDialog.ShowDialog() == DialogResult.OK) {
						pictureBoxIcon.Image = iconDialog.Image;
						labelIconFile.Text = iconDialog.FileName;
					}
					// Disposed on every path, including when the dialog is never shown.
					iconDialog.Dispose();
				}
				else if(e.Button == MouseButtons.Right) {
					labelIconFile.Text = "";
					pictureBoxIcon.Image = null;
				}
				
				// Pads the row to 5 cells so index 4 exists before the file name is written.
				ListViewItem item = itemListView.SelectedItems[0];
				while(item.SubItems.Count < 5)
					item.SubItems.Add(new ListViewItem.ListViewSubItem());
				
				item.SubItems[4].Text = labelIconFile.Text;
			}
			else
				MessageBox.Show(language.GetTranslation("messageBoxChooseItem"), language.GetTranslation("messageBoxInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
		#endregion
	}
}
