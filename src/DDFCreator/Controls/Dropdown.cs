/*
 * Designer control for a dropdown element: a list-only combo box showing the caption of every
 * child element that has one, with the first caption selected. The top and left attributes are
 * required and width is optional. Dragging, selection and keys work as in Deviceimage: drag
 * offsets and selection changes go to the shared ElementUtil, and marking is kept in
 * elem.markedControls under this control's own key. maxCountInDDF reports no limit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using DDFCreator.ControlWindows;
using DDFCreator.HelpClass;
using DDFCreator.Utils;

namespace DDFCreator.Controls {
    /// <summary>
    /// Dropdown with one entry for each item of the node. Only the width can be scaled.
    /// </summary>
    public class Dropdown : ComboBox, IDDFControl {
        protected XmlNode ControlNode;
        protected ElementUtil elem;
        private ControlScaleRectangle rect;
        private int xStart, yStart, cTopStart, cLeftStart;
        private bool moveEnable = false;
        private KeyClass myKey = new KeyClass();

        public Dropdown(XmlNode node, ElementUtil elem) {
            this.ControlNode = node;
            this.elem = elem;
            // DropDownList stops the text from being edited, so the box shows only listed
            // captions.
            this.DropDownStyle = ComboBoxStyle.DropDownList;

            this.MouseDown += new MouseEventHandler(Dropdown_MouseDown);
            this.MouseMove += new MouseEventHandler(Dropdown_MouseMove);
            this.MouseUp += new MouseEventHandler(Dropdown_MouseUp);
            this.Click += new EventHandler(elem.Mouse_Click_Control_Handler);
            this.KeyDown += new KeyEventHandler(Dropdown_KeyDown);
            this.KeyUp += new KeyEventHandler(Dropdown_KeyUp);

            this.Top = Convert.ToInt32(node.Attributes["top"].InnerText);
            this.Left = Convert.ToInt32(node.Attributes["left"].InnerText);
            if (node.Attributes["width"] != null)
                this.Width = Convert.ToInt32(node.Attributes["width"].InnerText);

            foreach (XmlNode item in node.ChildNodes) {
                // Comments, text nodes and elements without a caption are skipped; ImageDropdown
                // repeats this same filter so its lists line up with Items.
                if (item.NodeType.Equals(XmlNodeType.Element) && item.Attributes["caption"] != null)
                    this.Items.Add(item.Attributes["caption"].InnerText);
            }
            // With no matching children the box stays empty and nothing is selected.
            if (this.Items.Count > 0) this.SelectedIndex = 0;
            this.rect = new ControlScaleRectangle(this, elem);
        }

        /// <summary>
        /// A left press starts a drag; a right press hands the control to
        /// elem.menuEnableClickOnControl and marks only it. After that, an unmarked control is
        /// marked (others are cleared unless shift is held), and a marked control clicked with
        /// shift is unmarked.
        /// </summary>
        private void Dropdown_MouseDown(Object sender, MouseEventArgs e) {
            if (e.Button.Equals(MouseButtons.Left)) {
                moveEnable = true;
                xStart = e.X;
                yStart = e.Y;
                cLeftStart = this.Left;
                cTopStart = this.Top;
            } else if (e.Button.Equals(MouseButtons.Right)) {
                elem.menuEnableClickOnControl(this);
                elem.demarkAllControls();
                markControl(true);
            }
            if (!isMarked()) {
                if (!elem.shiftEnable) elem.demarkAllControls();
                markControl(true);
            } else if (isMarked() && elem.shiftEnable) {
                demarkControl(true);
            }
            elem.scaleFrameHandler(this);
        }

        private void Dropdown_MouseMove(Object sender, MouseEventArgs e) {
            if (moveEnable) {
                // The offset is measured from the point pressed inside the control, e.g. pressed
                // at (3, 8) and now at (1, 8) gives controlMouseMove(-2, 0).
                elem.controlMouseMove(e.X - xStart, e.Y - yStart);
            }
        }

        private void Dropdown_MouseUp(Object sender, MouseEventArgs e) {
            if (moveEnable) {
                moveEnable = false;
                elem.acceptPositionHandler();
            }
        }

        private void Dropdown_KeyDown(Object sender, KeyEventArgs e) {
            elem.keyDownHandler(this, e);
            // Marking the key handled keeps the combo box from acting on it itself, such as arrow
            // keys changing the selected item.
            e.Handled = true;
        }

        private void Dropdown_KeyUp(Object sender, KeyEventArgs e) {
            elem.keyUpHandler(this, e);
        }

        public void openSettingsMenu(XMLUtil ddf, MultiLanguageHelper language, SettingsSaveHelper save, bool clear) {
            // Ignored while shift is held. With clear set, the selection becomes just this control
            // before the modeless property window opens on the node.
            if (!elem.shiftEnable) {
                if (clear) {
                    elem.demarkAllControls();
                    markControl(true);
                }
                Eigen_Dropdown window = new Eigen_Dropdown(ControlNode, ddf, language);
                language.TranslateAllControlls(window, window.toolTip1);
                window.Show();
            }
        }

        public void moveControlX(int newX) {
            int raster = elem.ddf.save.GetSettingInt("Raster");
            // Snaps to the Raster setting unless alt is held: with raster 10 and Left 47, a step
            // of +1 gives 50 and a step of -1 gives 40. On-grid positions add the step unchanged.
            int restOfDivisionByRaster = this.Left % raster;
            if (!elem.altEnabled && restOfDivisionByRaster != 0) {
                if (newX > 0) this.Left += (raster - restOfDivisionByRaster);
                else if (newX < 0) this.Left -= restOfDivisionByRaster;
            } else {
                this.Left += newX;
            }
            rect.getRectanglePosition();
        }

        public void moveControlY(int newY) {
            int raster = elem.ddf.save.GetSettingInt("Raster");
            // Same snapping applied to Top.
            int restOfDivisionByRaster = this.Top % raster;
            if (!elem.altEnabled && restOfDivisionByRaster != 0) {
                if (newY > 0) this.Top += (raster - restOfDivisionByRaster);
                else if (newY < 0) this.Top -= restOfDivisionByRaster;
            } else {
                this.Top += newY;
            }
            rect.getRectanglePosition();
        }

        public void markControl(bool selfInput) {
            // With selfInput false the control is only drawn as marked and is not added to
            // markedControls; Focus sends key presses to its handlers.
            if (selfInput) {
                elem.markedControls.Add(myKey, this);
            }
            this.BackColor = SystemColors.Highlight;
            rect.drawRectangle();
            this.Focus();
        }

        public void demarkControl(bool selfErase) {
            // Restores the normal Window background. The entry is removed only when selfErase is
            // set and this control is stored under its own key.
            this.BackColor = SystemColors.Window;
            if (elem.markedControls.ContainsKey(myKey) && elem.markedControls.ContainsValue(this) && selfErase) {
                elem.markedControls.Remove(myKey);
            }
            rect.removeRectangle();
        }

        public bool isMarked() { return elem.markedControls.ContainsValue(this); }

        public XmlNode getXmlNode() { return ControlNode; }

        /// <summary>
        /// Compares with the position at the last left press; both start values are 0 before any
        /// press.
        /// </summary>
        public bool getPositionChanged() { return ((this.Top != cTopStart) || (this.Left != cLeftStart)); }

        public IDDFControl containsControl(Control searchControl) { return null; }

        public void removeRectangle() { rect.removeRectangle(); }

        public void drawRectangle() { rect.drawRectangle(); }

        public bool isDeletable() { return true; }

        public bool hasProperties() { return true; }

        /// <summary>
        /// -1: no limit on dropdowns per DDF.
        /// </summary>
        public int maxCountInDDF() { return -1; }

        public void getHelpControlSize() { }
    }
}
