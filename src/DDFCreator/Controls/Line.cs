/*
 * Shows a horizontal or vertical line from a DDF XML node as a one-pixel-thick black Panel that
 * the user can select, drag, snap to a raster and rotate. The constructor turns the x1/y1/x2/y2
 * attributes into bounds and records whether they described a usable line, which callers read
 * through isValid. Drag offsets, key events and selection go through the shared ElementUtil, whose
 * markedControls collection holds the current selection. The VERTICAL and HORIZONTAL flags track
 * orientation and are swapped by a double-click.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;

using DDFCreator.Utils;
using DDFCreator.ControlWindows;

namespace DDFCreator.Controls {
    public class Line : Panel, IDDFControl {
        private XmlNode ControlNode;
        private ElementUtil elem;
        private ControlScaleRectangle rect;
        /// <summary>
        /// xStart/yStart hold the cursor position inside the control at mouse-down;
        /// cTopStart/cLeftStart hold the control's position then, for getPositionChanged.
        /// </summary>
        private int xStart, yStart, cTopStart, cLeftStart;
        private bool moveEnable = false;
        private HelpClass.KeyClass myKey = new HelpClass.KeyClass();
        /// <summary>
        /// Stays false for diagonal lines, missing attributes or unparsable numbers.
        /// </summary>
        private bool validLine = false;

        public bool VERTICAL=false, HORIZONTAL=false;

        public Line(XmlNode node, ElementUtil elem) {
            this.ControlNode = node;
            this.elem = elem;
            this.rect = new ControlScaleRectangle(this, elem);
            this.BackColor = Color.Black;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.ForeColor = Color.Black;
            
            this.MouseDown += new MouseEventHandler(Line_MouseDown);
            this.MouseMove += new MouseEventHandler(Line_MouseMove);
            this.MouseUp += new MouseEventHandler(Line_MouseUp);
            this.DoubleClick += new EventHandler(Line_DoubleClick);
            this.KeyDown += new KeyEventHandler(Line_KeyDown);
            this.KeyUp += new KeyEventHandler(Line_KeyUp);
            try {
                int x1 = Convert.ToInt32(node.Attributes["x1"].InnerText);
                int y1 = Convert.ToInt32(node.Attributes["y1"].InnerText);
                int x2 = Convert.ToInt32(node.Attributes["x2"].InnerText);
                int y2 = Convert.ToInt32(node.Attributes["y2"].InnerText);

                // Equal x values make a vertical line: Top is the smaller y and Height the
                // distance, e.g. x1=x2=50, y1=80, y2=20 gives Left 50, Top 20, Width 1, Height 60.
                // Identical end points also land here, with Height 0.
                if (x1 == x2) {
                    this.Width = 1;
                    int upper;
                    if (y1 > y2) upper = y2; else upper = y1;
                    this.Height = Math.Abs(y1 - y2); ; this.Left = x1; this.Top = upper;
                    this.VERTICAL = true;
                    validLine = true;
                }
                else if (y1 == y2) {
                    // Equal y values make a horizontal line: Left is the smaller x, e.g. y1=y2=30,
                    // x1=90, x2=10 gives Left 10, Top 30, Width 80.
                    this.Height = 1;
                    int left;
                    if (x1 > x2) left = x2; else left = x1;
                    this.Width = Math.Abs(x1 - x2); this.Left = left; this.Top = y1;
                    this.HORIZONTAL = true;
                    validLine = true;
                }
            } catch {
                validLine = false;
            }
        }

        public bool isValid() {
            return validLine;
        }

        /// <summary>
        /// Left button starts a drag; right button makes this the only marked control for the
        /// context menu. Afterwards an unmarked control becomes marked, clearing the others unless
        /// Shift is held, and Shift-click on a marked one unmarks it.
        /// </summary>
        private void Line_MouseDown(Object sender, MouseEventArgs e) {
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
                if (!elem.shiftEnable)elem.demarkAllControls();
                markControl(true);
            } else if (isMarked() && elem.shiftEnable) {
                demarkControl(true);
            }
            elem.scaleFrameHandler(this);
        }

        private void Line_MouseMove(Object sender, MouseEventArgs e) {
            if (moveEnable) {
                // Offsets are relative to the grab point in control coordinates;
                // elem.controlMouseMove receives them, and the control does not move itself here.
                int incX = e.X - xStart;
                int incY = e.Y - yStart;
                elem.controlMouseMove(incX, incY);
            }
        }

        private void Line_MouseUp(Object sender, MouseEventArgs e) {
            if (moveEnable) {
                moveEnable = false;
                elem.acceptPositionHandler();
            }
        }
        public void openSettingsMenu(XMLUtil ddf, MultiLanguageHelper language, SettingsSaveHelper save, bool clear) {
        }
        /// <summary>
        /// Unless elem.altEnabled, an off-grid Left jumps to the next grid line for any positive
        /// step and to the previous one for any negative step, whatever the step size. With Raster
        /// 10 and Left 23 a positive step gives 30 and a negative one 20; on the grid, Left moves
        /// by newX. Raster must not be zero, since the remainder would throw.
        /// </summary>
        public void moveControlX(int newX) { 
            int raster = elem.ddf.save.GetSettingInt("Raster");
            int restOfDivisionByRaster = this.Left % raster;
            if (!elem.altEnabled && restOfDivisionByRaster!=0) {
                if(newX>0) this.Left += (raster-restOfDivisionByRaster);
                else if (newX<0) this.Left -= restOfDivisionByRaster;
            } else {
                this.Left += newX; 
            }
            rect.getRectanglePosition(); 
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
            rect.getRectanglePosition(); 
        }

        /// <summary>
        /// With selfInput false only the highlight, rectangle and focus change; the marked
        /// collection is left as it is.
        /// </summary>
        public void markControl(bool selfInput) {
            if (selfInput) {
                elem.markedControls.Add(myKey, this);
            }
            this.BackColor = SystemColors.Highlight;
            rect.drawRectangle();
            this.Focus();
        }

        public void demarkControl(bool selfErase) {
            this.BackColor = Color.Black;
            if (elem.markedControls.ContainsKey(myKey) && elem.markedControls.ContainsValue(this) && selfErase) {
                elem.markedControls.Remove(myKey);
            }
            rect.reallyRemoveRectangle();
        }

        public bool isMarked() { return elem.markedControls.ContainsValue(this); }

        public XmlNode getXmlNode() { return ControlNode; }

        public bool getPositionChanged() { return ((this.Top != cTopStart) || (this.Left != cLeftStart)); }

        public IDDFControl containsControl(Control searchControl) { return null; }

        public void removeRectangle() { rect.removeRectangle(); }

        public void drawRectangle() { rect.drawRectangle(); }

        private void Line_KeyDown(Object sender, KeyEventArgs e) {
            elem.keyDownHandler(this, e);
        }
        private void Line_KeyUp(Object sender, KeyEventArgs e) {
            elem.keyUpHandler(this, e);
        }

        /// <summary>
        /// Rotates the line a quarter turn about its centre using half its length: vertical at Top
        /// 20, Left 50, Height 60 becomes horizontal at Top 50, Left 20, Width 60, and a second
        /// double-click restores it. Integer halving makes odd lengths lose a pixel, e.g. 61
        /// becomes 60.
        /// </summary>
        public void Line_DoubleClick(Object sender, EventArgs e) {
            rect.removeRectangle();
            int allgn;
            if (VERTICAL) {
                allgn = this.Height / 2;
                this.Top +=allgn; ; this.Left -= allgn; this.Height = 1; this.Width = 2 * allgn;
                VERTICAL = false; HORIZONTAL = true;
            } else if (HORIZONTAL) {
                allgn = this.Width / 2;
                this.Top -= allgn; ; this.Left += allgn; this.Height = 2 * allgn; this.Width = 1;
                VERTICAL = true; HORIZONTAL = false;
            }
            rect.drawRectangle();
        }

        public void savePosition() {
            cTopStart = this.Top;
            cLeftStart = this.Left;
        }

        public bool isDeletable() { return true; }

        public bool hasProperties() { return false; }

        public int maxCountInDDF() { return -1; }

        public void getHelpControlSize() { }
    }
}
