/*
 * Edits one dropdown element of the shared XML document in a modal WinForms dialog. On load, each
 * "item" child becomes a row in a four-column list (caption, value, icon, color), and the six text
 * boxes are filled from the element's own attributes. The user adds, deletes and reorders rows,
 * and picks icons and colors through double-clicks on the preview controls; each selection change
 * redraws those previews from the row's cells. OK first validates the text boxes, then the rows,
 * and only then rewrites the element in place. It replaces every item child, marks the document
 * changed and closes; Cancel closes without touching the element.
 */
#region namespace
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using DDFCreator.HelpClass;
#endregion

namespace DDFCreator.ControlWindows
{
    public class Eigen_DropdownNew : System.Windows.Forms.Form
    {
        #region Variablen
        /// <summary>
        /// Shared document helper: supplies the zip and settings used for icons, the channel limit,
        /// and factories for new nodes and attributes, and is refreshed and flagged changed on OK.
        /// </summary>
        Utils.XMLUtil ddf;
        /// <summary>
        /// The dropdown element being edited; it is changed in place on OK, so its caller sees the
        /// result without a return value.
        /// </summary>
        XmlNode node;
        Utils.MultiLanguageHelper language;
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
        /// Column header texts are also the XML attribute names, so a row's cell at a column index
        /// is stored as the attribute named by that header.
        /// </summary>
        private MultiColumnListView itemListView;
        private System.Windows.Forms.ColumnHeader columnCaption;
        private System.Windows.Forms.ColumnHeader columnValue;
        private System.Windows.Forms.ColumnHeader columnIcon;
        private System.Windows.Forms.ColumnHeader columnColor;
        private System.Windows.Forms.GroupBox groupBoxColorIcon;
        private System.Windows.Forms.Label labelIconFile;
        private System.Windows.Forms.Label labelColorVal;
        private System.Windows.Forms.Panel panelColor;
        private System.Windows.Forms.PictureBox pictureBoxIcon;
        private System.Windows.Forms.Label labelIcon;
        private System.Windows.Forms.Label labelColor;
        private IContainer components;
        #endregion

        /// <summary>
        /// The three references are stored before InitializeComponent, but nothing reads them until
        /// the form loads or the user acts.
        /// </summary>
        public Eigen_DropdownNew(XmlNode newNode, Utils.XMLUtil newDDF, Utils.MultiLanguageHelper newLanguage)
        {
            node = newNode;
            ddf = newDDF;
            language = newLanguage;
            InitializeComponent();
            // Overrides the designer's AutoAdd = true; new rows come only from buttonNew.
            itemListView.AutoAdd = false;
            // Columns 2 and 3 (icon and color) are passed to lockColumn; their cell text is
            // written by the double-click handlers on the icon and color previews.
            itemListView.lockColumn(2);
            itemListView.lockColumn(3);
            
            itemListView.SelectedIndexChanged += new EventHandler(itemListView_SelectedIndexChanged);
        }

        /// <summary>
        /// Redraws the icon and color previews for the single selected row; when nothing is
        /// selected the previews keep their last values.
        /// </summary>
        private void itemListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (itemListView.SelectedItems.Count == 1)
            {
                ListViewItem item = itemListView.SelectedItems[0];
                // A row's cell count depends on which attributes it had, so each cell is checked
                // before use: fewer than three cells means no icon, fewer than four means no
                // color.
                if (item.SubItems.Count > 2)
                {
                    ListViewItem.ListViewSubItem subIcon =  item.SubItems[2];
                    if (subIcon.Text.Equals("") == false)
                    {
                        labelIconFile.Text = subIcon.Text;
                        try
                        {
                            // Icon names are relative to an Icons folder next to the configured
                            // image folder; a copy inside a loaded zip is preferred over the file
                            // on disk.
                            string imagePath = Utils.ElementUtil.cdDotDot(ddf.save.GetSetting("imageFolderPath"))+ "\\Icons\\" + subIcon.Text;
                            System.IO.Stream icoFileStream;
                            if (ddf.zipUtil.zipLoaded && ddf.zipUtil.hasFileInZip(subIcon.Text))
                            {
                                icoFileStream = ddf.zipUtil.getZipFileStream(subIcon.Text);
                            }
                            else
                            {
                                icoFileStream = System.IO.File.OpenRead(imagePath);
                            }
                            pictureBoxIcon.Image = DDFCreator.Utils.DDFZipUtil.readImage(icoFileStream);
                        }
                        catch (Exception ex)
                        {
                            System.Console.WriteLine("Eigen_DropdownNew, itemListView_SelectedIndexChanged: " + ex.Message);
                            pictureBoxIcon.Image = null;
                            labelIconFile.Text = "";
                        }
                    }
                    else
                    {
                        pictureBoxIcon.Image = null;
                        labelIconFile.Text = "";
                    }
                    // Exactly three cells: an icon column but no color, so the color preview falls
                    // back to the form's background.
                    if (item.SubItems.Count <= 3)
                    {
                        panelColor.BackColor = BackColor;
                        labelColorVal.Text = "";
                    }
                }
                if (item.SubItems.Count >3)
                {
                    ListViewItem.ListViewSubItem subColor = item.SubItems[3];
                    try
                    {
                        // Expects "#RRGGBB": characters 1–2, 3–4 and 5–6 are parsed as hex, e.g.
                        // "#FF8000" gives 255, 128, 0; a shorter or non-hex string lands in the
                        // catch.
                        string colorString = subColor.Text;
                        int red = Convert.ToInt32(colorString.Substring(1, 2), 16);
                        int green = Convert.ToInt32(colorString.Substring(3, 2), 16);
                        int blue = Convert.ToInt32(colorString.Substring(5, 2), 16);
                        panelColor.BackColor = Color.FromArgb(red, green, blue);
                        labelColorVal.Text = subColor.Text;
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine("Eigen_DropdownNew, itemListView_SelectedIndexChanged: " + ex.Message);
                        panelColor.BackColor = BackColor;
                        labelColorVal.Text = "";
                    }
                }
                // Rows with only caption and value show neither icon nor color.
                if (item.SubItems.Count <= 2)
                {
                    pictureBoxIcon.Image = null;
                    panelColor.BackColor = BackColor;
                    labelColorVal.Text = "";
                    labelIconFile.Text = "";
                }
            }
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

        #region Vom Designer erstellter Code
        /// <summary>
        /// Designer layout; the designer texts such as "controlOK" are shown as written here, and
        /// the column texts caption, value, icon and color double as attribute names.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.itemListView = new MultiColumnListView();
            this.columnCaption = new System.Windows.Forms.ColumnHeader();
            this.columnValue = new System.Windows.Forms.ColumnHeader();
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
            this.buttonAbbrechen.Location = new System.Drawing.Point(280, 434);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
            this.buttonAbbrechen.TabIndex = 14;
            this.buttonAbbrechen.Text = "controlCancel";
            this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(280, 398);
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
            this.groupBoxAttributes.Controls.Add(this.textBoxName);
            this.groupBoxAttributes.Controls.Add(this.labelName);
            this.groupBoxAttributes.Controls.Add(this.textBoxAction);
            this.groupBoxAttributes.Controls.Add(this.labelAction);
            this.groupBoxAttributes.Controls.Add(this.textBoxChannel);
            this.groupBoxAttributes.Controls.Add(this.labelChannel);
            this.groupBoxAttributes.Location = new System.Drawing.Point(280, 120);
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
            this.groupBoxSize.Controls.Add(this.textBoxWidth);
            this.groupBoxSize.Controls.Add(this.labelWidth);
            this.groupBoxSize.Controls.Add(this.textBoxLeft);
            this.groupBoxSize.Controls.Add(this.labelLeft);
            this.groupBoxSize.Controls.Add(this.textBoxTop);
            this.groupBoxSize.Controls.Add(this.labelTop);
            this.groupBoxSize.Location = new System.Drawing.Point(280, 16);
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
            this.buttonDelete.Location = new System.Drawing.Point(384, 366);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(80, 22);
            this.buttonDelete.TabIndex = 19;
            this.buttonDelete.Text = "controlDelete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(384, 338);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(80, 22);
            this.buttonNew.TabIndex = 18;
            this.buttonNew.Text = "controlNew";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonDown
            // 
            this.buttonDown.Location = new System.Drawing.Point(280, 366);
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Size = new System.Drawing.Size(80, 22);
            this.buttonDown.TabIndex = 21;
            this.buttonDown.Text = "controlDown";
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // buttonUp
            // 
            this.buttonUp.Location = new System.Drawing.Point(280, 338);
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Size = new System.Drawing.Size(80, 22);
            this.buttonUp.TabIndex = 20;
            this.buttonUp.Text = "controlUp";
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // groupBoxColorIcon
            // 
            this.groupBoxColorIcon.Controls.Add(this.labelIconFile);
            this.groupBoxColorIcon.Controls.Add(this.labelColorVal);
            this.groupBoxColorIcon.Controls.Add(this.panelColor);
            this.groupBoxColorIcon.Controls.Add(this.pictureBoxIcon);
            this.groupBoxColorIcon.Controls.Add(this.labelIcon);
            this.groupBoxColorIcon.Controls.Add(this.labelColor);
            this.groupBoxColorIcon.Location = new System.Drawing.Point(280, 230);
            this.groupBoxColorIcon.Name = "groupBoxColorIcon";
            this.groupBoxColorIcon.Size = new System.Drawing.Size(184, 96);
            this.groupBoxColorIcon.TabIndex = 23;
            this.groupBoxColorIcon.TabStop = false;
            this.groupBoxColorIcon.Text = "groupBoxColorAndIcon";
            // 
            // labelIconFile
            // 
            this.labelIconFile.Location = new System.Drawing.Point(95, 72);
            this.labelIconFile.Name = "labelIconFile";
            this.labelIconFile.Size = new System.Drawing.Size(83, 19);
            this.labelIconFile.TabIndex = 5;
            this.labelIconFile.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelColorVal
            // 
            this.labelColorVal.Location = new System.Drawing.Point(5, 72);
            this.labelColorVal.Name = "labelColorVal";
            this.labelColorVal.Size = new System.Drawing.Size(84, 19);
            this.labelColorVal.TabIndex = 4;
            this.labelColorVal.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelColor
            // 
            this.panelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelColor.Location = new System.Drawing.Point(30, 36);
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
            this.labelColor.Location = new System.Drawing.Point(30, 19);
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
            this.columnIcon,
            this.columnColor});
            this.itemListView.FullRowSelect = true;
            this.itemListView.GridLines = true;
            this.itemListView.LabelWrap = false;
            this.itemListView.Location = new System.Drawing.Point(12, 40);
            this.itemListView.MultiSelect = false;
            this.itemListView.Name = "itemListView";
            this.itemListView.Size = new System.Drawing.Size(262, 426);
            this.itemListView.TabIndex = 22;
            this.itemListView.UseCompatibleStateImageBehavior = false;
            this.itemListView.View = System.Windows.Forms.View.Details;
            // 
            // columnCaption
            // 
            this.columnCaption.Text = "caption";
            // 
            // columnValue
            // 
            this.columnValue.Text = "value";
            // 
            // columnIcon
            // 
            this.columnIcon.Text = "icon";
            // 
            // columnColor
            // 
            this.columnColor.Text = "color";
            // 
            // Eigen_DropdownNew
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(471, 478);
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
            this.Name = "Eigen_DropdownNew";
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

        #endregion

        /// <summary>
        /// Closes without writing anything, so the element keeps its previous state.
        /// </summary>
        private void buttonAbbrechen_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Fills the dialog from the element: first the item rows, then the text boxes.
        /// </summary>
        private void Eigen_Dropdown_Load(object sender, EventArgs e)
        {
            //Items
            foreach (XmlNode n in node.ChildNodes)
            {
                // Only element children named "item" become rows; other children are left for OK
                // to keep.
                if (n.NodeType == System.Xml.XmlNodeType.Element && n.Name.Equals("item"))
                {
                    ListViewItem i = new ListViewItem();
                    foreach (ColumnHeader h in itemListView.Columns)
                    {
                        if (n.Attributes[h.Text] != null)
                        {
                            // A new ListViewItem has one cell (index 0), so cells are padded up to
                            // the column's index; an item with only caption and color ends with
                            // four cells, the middle two empty.
                            while(h.Index >= i.SubItems.Count)
                            {
                                i.SubItems.Add(new ListViewItem.ListViewSubItem());

                            }
                            i.SubItems[h.Index].Text = n.Attributes[h.Text].InnerText;
                        }
                    }
                    itemListView.Items.Add(i);
                }
            }

            //TextBoxes
            foreach(Control c in this.Controls)
            {
                // Only text boxes placed directly inside a group box are loaded, and only when the
                // element already has the matching attribute.
                if(c is GroupBox)
                {
                    foreach(Control i in c.Controls)
                    {
                        if(i is TextBox && node.Attributes[getNameByTextBox((TextBox)i)] != null)
                        {
                            i.Text = node.Attributes[getNameByTextBox((TextBox)i)].InnerText;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each of the six text boxes to the attribute it edits; any other box yields null.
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
            else if(textBoxWidth.Equals(box))
            {
                return "width";
            }
            else if(textBoxChannel.Equals(box))
            {
                return "channel";
            }
            else if(textBoxLeft.Equals(box))
            {
                return "left";
            }
            else if(textBoxTop.Equals(box))
            {
                return "top";
            }
            return null;
        }

        /// <summary>
        /// True only for a non-empty string made entirely of ' ' characters: "  " gives true, " a"
        /// and "" give false, and tabs count as non-space, so callers test for "" separately.
        /// </summary>
        private bool onlySpace(string text)
        {
            if (text == "")
            {
                return false;
            }
            else
            {
                bool x = true;
                char[] chars = text.ToCharArray();
                foreach (char cur in chars)
                {
                    x &= cur == ' ';
                }
                return x;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The row check runs only if the text boxes pass, and nothing in the element changes
            // until both pass.
            if(checkInputTextBox() && checkInputListView())
            {
                //alle enthaltenen Items löschen
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    XmlNode n = node.ChildNodes[i];
                    if (n.NodeType == System.Xml.XmlNodeType.Element && n.Name.Equals("item"))
                    {
                        node.RemoveChild(n);
                        i--;
                    }
                }

                //TextBoxes eintragen
                foreach (Control c in this.Controls)
                {
                    if (c is GroupBox)
                    {
                        foreach (Control i in c.Controls)
                        {
                            // Three cases per box: existing attribute with text is updated,
                            // existing attribute with empty text is removed, missing attribute
                            // with text is created; missing and empty is left alone.
                            if (i is TextBox)
                            {
                                if (node.Attributes[getNameByTextBox((TextBox)i)] != null && i.Text.Equals("") == false)
                                {
                                    node.Attributes[getNameByTextBox((TextBox)i)].InnerText = i.Text;
                                }
                                else if (node.Attributes[getNameByTextBox((TextBox)i)] != null && i.Text.Equals("") == true)
                                {
                                    node.Attributes.RemoveNamedItem(getNameByTextBox((TextBox)i));
                                }
                                else if (node.Attributes[getNameByTextBox((TextBox)i)] == null && i.Text.Equals("") == false)
                                {
                                    node.Attributes.Append(ddf.getNewAttribute(getNameByTextBox((TextBox)i)));
                                    node.Attributes[getNameByTextBox((TextBox)i)].InnerText = i.Text;
                                }
                            }
                        }
                    }
                }

                //itemListView
                for (int i = 0; i < itemListView.Items.Count; i++)
                {
                    ListViewItem item = itemListView.Items[i];
                    XmlNode newNodeItem = ddf.getNewNode("item");

                    foreach (ColumnHeader col in itemListView.Columns)
                    {
                        if (col.Index < item.SubItems.Count) 
                        {
                            System.Xml.XmlAttribute newAttribute = ddf.getNewAttribute(col.Text);
                            newAttribute.InnerText = item.SubItems[col.Index].Text;
                            // Empty or all-space cells are omitted, so for example an unset icon
                            // or color writes no attribute at all.
                            if (newAttribute.InnerText.Equals("") == false && onlySpace(newAttribute.InnerText) == false)
                            {
                                newNodeItem.Attributes.Append(newAttribute);
                            }
                        }
                    }
                    node.AppendChild(newNodeItem);
                }


                // Refresh and the change flag come after the element is fully rewritten.
                ddf.refresh();
                ddf.isChanged = true;
                this.Close();
            }
        }

        private void buttonNew_Click(object sender, EventArgs e)
        {
            // The new row has only a caption cell; OK will reject it until a numeric value is
            // entered.
            itemListView.Items.Add(new ListViewItem("item"));
        }

        /// <summary>
        /// Moves the single selected row one place up by removing and reinserting it, e.g. index 3
        /// becomes 2; at index 0 it only reselects.
        /// </summary>
        private void buttonUp_Click(object sender, EventArgs e)
        {
            if(itemListView.SelectedItems.Count == 1)
            {
                ListViewItem item = itemListView.SelectedItems[0];
                int index = item.Index;
                if(index > 0)
                {
                    itemListView.Items.RemoveAt(index);
                    itemListView.Items.Insert(index-1, item);
                
                }  
                // Reselecting and focusing the list keeps the moved row highlighted so repeated
                // clicks keep moving it.
                item.Selected = true;
                itemListView.Select();
            }
        }

        /// <summary>
        /// Mirror of buttonUp: the last row stays put and is only reselected.
        /// </summary>
        private void buttonDown_Click(object sender, EventArgs e)
        {
            if (itemListView.SelectedItems.Count == 1)
            {
                ListViewItem item = itemListView.SelectedItems[0];
                int index = item.Index;
                if (index < itemListView.Items.Count-1)
                {
                    itemListView.Items.RemoveAt(index);
                    itemListView.Items.Insert(index+1,item);
                    
                }
                item.Selected = true;
                itemListView.Select();
                
            }
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (itemListView.SelectedIndices.Count == 1)
            {

                itemListView.Items.RemoveAt(itemListView.SelectedIndices[0]);
            }
        }

        /// <summary>
        /// Checks the text boxes in the order of the Controls collections and stops at the first
        /// failure with a translated warning.
        /// </summary>
        private bool checkInputTextBox()
        {
            int num;
            foreach(Control c in this.Controls)
            {
                if(c is GroupBox)
                {
                    foreach(Control i in c.Controls)
                    {
                        if(i is TextBox)
                        {
                            // All three position and size boxes must be filled; top and left share
                            // one message, width has its own.
                            if(c.Equals(groupBoxSize) && i.Text.Equals(""))
                            {
                                if(i.Equals(textBoxTop) || i.Equals(textBoxLeft))
                                {
                                    MessageBox.Show(language.GetTranslation("messageBoxTopAndLeftNotEmpty"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                else
                                {
                                    MessageBox.Show(language.GetTranslation("messageBoxWidthNotEmpty"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                return false;
                            }
                            // Name and action are free text; every other non-empty box must be a
                            // base-10 Int32.
                            if(i.Equals(textBoxAction) == false && i.Equals(textBoxName) == false)
                            {
                                if(i.Text.Equals("") == false)
                                {
                                    try
                                    {
                                        num = Convert.ToInt32(i.Text,10);
                                        // Channel may be empty, but if given it must lie in
                                        // 0..AvailableChannels inclusive; with 16 available, "16"
                                        // passes and "17" fails.
                                        if(i.Equals(textBoxChannel) && num < 0)
                                        {
                                            MessageBox.Show(language.GetTranslation("messageBoxInputSmallerThan0"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return false;
                                        }
                                        else if(i.Equals(textBoxChannel) && num > ddf.AvailableChannels)
                                        {
                                            MessageBox.Show(language.GetTranslation("messageBoxChosenChannelWrong"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            return false;
                                        }
                                    }
                                    catch
                                    {
                                        MessageBox.Show(language.GetTranslation("messageBoxCorrectNumbers"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Every row must have a caption and a whole-number value; the first bad row is selected
        /// and the list focused.
        /// </summary>
        private bool checkInputListView()
        {
            int num;
            string text;
            foreach (ListViewItem item in itemListView.Items)
            {
                // Padding a row to two cells changes the row itself, so the value check below
                // always has a cell to read, even for rows from buttonNew.
                while (item.SubItems.Count < 2)
                {
                    item.SubItems.Add(new ListViewItem.ListViewSubItem());
                }
                for (int i = 0; i < item.SubItems.Count; i++)
                {
                    if (i <= 1)
                    {
                        text = item.SubItems[i].Text;
                        if (text.Equals("") || onlySpace(text))
                        {
                            MessageBox.Show(language.GetTranslation("messageBoxUnfilledFields"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            itemListView.Select();
                            item.Selected = true;
                            return false;
                        }
                    }
                    // Value alone is parsed; icon and color cells are not checked here.
                    if(i == 1)
                    {
                        try
                        {
                            num = Convert.ToInt32(item.SubItems[i].Text, 10);
                        }
                        catch
                        {
                            MessageBox.Show(language.GetTranslation("messageBoxCorrectNumbers"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            itemListView.Select();
                            item.Selected = true;
                            return false;  
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Left double-click picks a color, right double-click clears it; either way the selected
        /// row's color cell is then set from the label.
        /// </summary>
        private void panelColor_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (itemListView.SelectedItems.Count == 1)
            {
                if (e.Button == MouseButtons.Left)
                {
                    ColorDialog cDialog = new ColorDialog();

                    cDialog.AnyColor = true;
                    cDialog.AllowFullOpen = true;
                    cDialog.FullOpen = true;

                    if (cDialog.ShowDialog() == DialogResult.OK)
                    {
                        panelColor.BackColor = cDialog.Color;
                        // Lowercase hex with two digits per channel: R=255, G=8, B=0 gives
                        // "#ff0800", which the selection handler parses back.
                        labelColorVal.Text = "#" + Convert.ToString(cDialog.Color.R, 16).PadLeft(2, '0') + Convert.ToString(cDialog.Color.G, 16).PadLeft(2, '0') + Convert.ToString(cDialog.Color.B, 16).PadLeft(2, '0');
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    labelColorVal.Text = "";
                    panelColor.BackColor = panelColor.Parent.BackColor;
                }
                // Runs for any button and for a cancelled dialog, writing the label's current text
                // back to the row; the row is padded so index 3 exists.
                ListViewItem item = itemListView.SelectedItems[0];
                while (item.SubItems.Count < 4) 
                {
                    item.SubItems.Add(new ListViewItem.ListViewSubItem());
                }
                item.SubItems[3].Text = labelColorVal.Text;

            }
        }

        /// <summary>
        /// Left double-click opens the picture chooser on the Icons folder with the current file
        /// preselected; right double-click clears the icon.
        /// </summary>
        private void pictureBoxIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (itemListView.SelectedItems.Count == 1)
            {
                if (e.Button == MouseButtons.Left)
                {
                    OtherWindows.PictureDialog pDialog = new DDFCreator.OtherWindows.PictureDialog(Utils.ElementUtil.cdDotDot(ddf.save.GetSetting("imageFolderPath")) + "\\Icons", this.labelIconFile.Text, ddf.save, language);
                    language.TranslateAllControlls(pDialog);

                    // The chooser is shown only when its folder exists, and is disposed in both
                    // cases.
                    if(pDialog.FolderFound)
                    {
                        if (pDialog.ShowDialog() == DialogResult.OK)
                        {
                            pictureBoxIcon.Image = pDialog.Image;
                            labelIconFile.Text = pDialog.FileName;
                        }
                    }
                    pDialog.Dispose();
                }
                else if(e.Button == MouseButtons.Right)
                {
                    labelIconFile.Text = "";
                    pictureBoxIcon.Image = null;
                }
                // Stores just the file name in the icon cell, padding the row so index 2 exists;
                // the selection handler resolves it under the Icons folder or the zip.
                ListViewItem item = itemListView.SelectedItems[0];
                while (item.SubItems.Count < 3)
                {
                    item.SubItems.Add(new ListViewItem.ListViewSubItem());
                }
                item.SubItems[2].Text = labelIconFile.Text;
            }
        }
    }
}
