/*
 * Represents a DDF option group as a Panel that holds one Option per element child of its XML node
 * and sizes itself to enclose them. Marking the panel highlights every child option without adding
 * them to elem's marked collection, and demarking resets them. Child options handle the mouse and
 * call back into this panel for marking, coloring, resizing and savePosition; the panel itself
 * only forwards keys to elem.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;

using DDFCreator.Utils;
using DDFCreator.ControlWindows;

namespace DDFCreator.Controls {
    public class Options : Panel, IDDFControl {
        private XmlNode ControlNode;
        private ElementUtil elem;
        private int cTopStart, cLeftStart;
       
        private HelpClass.KeyClass myKey = new HelpClass.KeyClass();

        public Options(XmlNode node, ContextMenu context, ElementUtil elem) {
            this.ControlNode = node;
            this.elem = elem;

            int top = Convert.ToInt32(node.Attributes["top"].InnerText);
            int left = Convert.ToInt32(node.Attributes["left"].InnerText);
            this.ContextMenu = context;

            this.KeyDown += new KeyEventHandler(Options_KeyDown);
            this.KeyUp += new KeyEventHandler(Options_KeyUp);


            this.BackColor = SystemColors.Info;
            this.Location = new Point(left, top);
            this.Name = "panel1";
            // Only element children become options, so text and comment nodes are skipped.
            foreach (XmlNode n in node.ChildNodes) {
                if (n.NodeType.Equals(XmlNodeType.Element)) {
                    Option o = new Option(n, elem);
                    this.Controls.Add(o);
                }
            }
            // A group with no options gets size 0 by 0.
            this.Size = new Size(getOptionsPanelSize(false),getOptionsPanelSize(true));
        }
        /// <summary>
        /// Returns the largest bottom edge (height true) or right edge of the child controls in
        /// panel coordinates, e.g. options with Left 0, Width 80 and Left 10, Width 95 give width
        /// 105. Returns zero with no children.
        /// </summary>
        public int getOptionsPanelSize(bool height) {
            int size = 0;
            Control c;
            if (height) {
                foreach (Object o in this.Controls) {
                    c = (Control)o;
                    int actual = c.Top + c.Height;
                    if (actual > size) size = actual;
                }
            } else {
                foreach (Object o in this.Controls) {
                    c = (Control)o;
                    int actual = c.Left + c.Width;
                    if (actual > size) size = actual;
                }
            }
            return size;
        }       
        private void Options_KeyDown(Object sender, KeyEventArgs e) {
            elem.keyDownHandler(this, e);
        }
        private void Options_KeyUp(Object sender, KeyEventArgs e) {
            elem.keyUpHandler(this, e);
        }

        public void openSettingsMenu(XMLUtil ddf, MultiLanguageHelper language, SettingsSaveHelper save, bool clear) {
        }

        /// <summary>
        /// Off-grid positions jump to the adjacent grid line by the sign of newX; with Alt, or on
        /// the grid, Left moves by newX. No rectangle is updated.
        /// </summary>
        public void moveControlX(int newX) {
            int raster = elem.ddf.save.GetSettingInt("Raster");
            int restOfDivisionByRaster = this.Left % raster;
            if (!elem.altEnabled && restOfDivisionByRaster != 0) {
                if (newX > 0) this.Left += (raster - restOfDivisionByRaster);
                else if (newX < 0) this.Left -= restOfDivisionByRaster;
            } else {
                this.Left += newX;
            }
        }
        public void moveControlY(int newY) {
            int raster = elem.ddf.save.GetSettingInt("Raster");
            int restOfDivisionByRaster = this.Top % raster;
            if (!elem.altEnabled && restOfDivisionByRaster != 0) {
                if (newY > 0) this.Top += (raster - restOfDivisionByRaster);
                else if (newY < 0) this.Top -= restOfDivisionByRaster;
            } else {
                this.Top += newY;
            }
        }

        /// <summary>
        /// The panel enters the collection only once; children are marked with selfInput false, so
        /// they show the highlight while only the panel is in the collection.
        /// </summary>
        public void markControl(bool selfInput) {
            if (!isMarked()) {
                this.BackColor = SystemColors.Highlight;
                if (selfInput) {
                    elem.markedControls.Add(myKey, this);
                }
            }
            foreach (Object c in this.Controls) {
                if (c is Option) {
                    Option option = (Option)c;
                    option.markControl(false);
                }
            }
        }

        /// <summary>
        /// Each child is demarked with the same selfErase and then forced back to Info, whatever
        /// its own demark left.
        /// </summary>
        public void demarkControl(bool selfErase) {
            if (isMarked()) {
                this.BackColor = SystemColors.Info;
                if (selfErase) {
                    elem.markedControls.Remove(myKey);
                }
            }
            foreach (Object c in this.Controls) {
                if (c is Option) {
                    Option option = (Option)c;
                    option.demarkControl(selfErase);
                    option.decolorControl();
                }
            }
        }
        public void colorControl() { BackColor = SystemColors.ControlDark; }

        public void decolorControl() { BackColor = SystemColors.Info; }

        public bool isMarked() { return elem.markedControls.ContainsValue(this); }

        public XmlNode getXmlNode() { return ControlNode; }

        public bool getPositionChanged() { return ((this.Left != cLeftStart) || (this.Top != cTopStart)); }

        /// <summary>
        /// Returns the first non-null result from a child IDDFControl; Option children always
        /// return null, so a group made only of options yields null.
        /// </summary>
        public IDDFControl containsControl(Control searchControl) { 
            foreach(Control c in this.Controls){
                if(c is IDDFControl){
                    IDDFControl iddf = (IDDFControl)(c);
                    if (iddf.containsControl(searchControl) != null) return iddf.containsControl(searchControl);
                }
            }
            return null; 
        }
        public void removeRectangle() { }

        public void drawRectangle() { }

        /// <summary>
        /// Called from a child option's mouse-down, so the panel's getPositionChanged compares
        /// against the drag start.
        /// </summary>
        public void savePosition() {
            cTopStart = this.Top;
            cLeftStart = this.Left;
        }

        public bool isDeletable() { return true; }

        public bool hasProperties() { return true; }

        public int maxCountInDDF() { return 5; }

        public void getHelpControlSize() { }
    }
}
