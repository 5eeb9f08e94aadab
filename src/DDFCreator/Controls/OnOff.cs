/*
 * Shows a DDF on/off control as a push-button style CheckBox built from an XML node, with an
 * optional background color and icon, and lets the user select, drag and raster-snap it in the
 * editor. Position, size, caption, color and icon come from the node during construction, and the
 * resolved color is kept so that deselection can restore it after the highlight. Mouse and key
 * events go to the shared ElementUtil, which holds the marked controls and modifier state, and
 * openSettingsMenu opens the property window. getHelpControlSize rescales the icon to fit the
 * control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using System.IO;

using DDFCreator.Utils;
using DDFCreator.ControlWindows;

namespace DDFCreator.Controls {
    public class OnOff : CheckBox, IDDFControl {
        private XmlNode ControlNode;
        private ElementUtil elem;
        private ControlScaleRectangle rect;
        private int xStart, yStart, cTopStart, cLeftStart;
        /// <summary>
        /// Final color from the node or the default; demarkControl restores it after markControl
        /// overwrote BackColor.
        /// </summary>
        private Color backgroundColorSave;
        /// <summary>
        /// Unscaled icon as loaded; each resize in getHelpControlSize starts from this bitmap
        /// rather than from the last scaled copy.
        /// </summary>
        private Bitmap originalImage;
        private bool moveEnable = false;
        HelpClass.KeyClass myKey = new HelpClass.KeyClass();

        public OnOff(XmlNode node, ElementUtil elem, XMLUtil ddf, SettingsSaveHelper save) {
            this.ControlNode = node;
            this.elem = elem;
            // Button appearance makes the CheckBox draw as a push button.
            this.Appearance = Appearance.Button;

            this.MouseDown += new MouseEventHandler(OnOff_MouseDown);
            this.MouseMove += new MouseEventHandler(OnOff_MouseMove);
            this.MouseUp += new MouseEventHandler(OnOff_MouseUp);
            this.KeyDown += new KeyEventHandler(OnOff_KeyDown);
            this.KeyUp += new KeyEventHandler(OnOff_KeyUp);
            // Clicks also go to elem's shared click handler.
            this.Click += new EventHandler(elem.Mouse_Click_Control_Handler);

            // top and left are read directly and throw if missing; height, width and caption go
            // through ParseDDFUtil.getDefault.
            this.Top = Convert.ToInt32(node.Attributes["top"].InnerText);
            this.Left = Convert.ToInt32(node.Attributes["left"].InnerText);
            this.Height = Convert.ToInt32(ParseDDFUtil.getDefault(node, "height"));
            this.Width = Convert.ToInt32(ParseDDFUtil.getDefault(node, "width"));
            this.Text = ParseDDFUtil.getDefault(node, "caption");
            this.TextAlign = ContentAlignment.MiddleCenter;
            if (node.Attributes["color"] == null)
                this.BackColor = SystemColors.Control;
            else {
                try {
                    // Expects "#RRGGBB": the three hex pairs after the first character give red,
                    // green and blue, so "#FF8000" yields 255, 128, 0. A shorter or non-hex string
                    // throws and falls back to the system control color.
                    string colorstring = node.Attributes["color"].InnerText;
                    int red = Convert.ToInt32(colorstring.Substring(1, 2), 16);
                    int green = Convert.ToInt32(colorstring.Substring(3, 2), 16);
                    int blue = Convert.ToInt32(colorstring.Substring(5, 2), 16);
                    this.BackColor = Color.FromArgb(red, green, blue);
                } catch (Exception ex) {
                    Console.WriteLine("OnOff, Konstruktor: " + ex.Message);
                    this.BackColor = SystemColors.Control;
                }

            }
            if (node.Attributes["icon"] != null) {
                try {
                    // The icon attribute's file name is combined with an Icons folder beside the
                    // folder from the imageFolderPath setting, after passing that setting through
                    // ElementUtil.cdDotDot; loadImage receives the name, this path and "icons".
                    string locationPath = ElementUtil.cdDotDot(save.GetSetting("imageFolderPath")) + "\\Icons\\" + node.Attributes["icon"].InnerText;

                    originalImage = ddf.zipUtil.loadImage(node.Attributes["icon"].InnerText, locationPath, "icons");
                    // Icon on the left, caption on the right.
                    this.ImageAlign = ContentAlignment.MiddleLeft;
                    this.TextAlign = ContentAlignment.MiddleRight;
                    getHelpControlSize(); 

                } catch (Exception ex) {
                    Console.WriteLine("OnOff, Konstruktor: " + ex.Message);   
                }
               
            }
            // backgroundColorSave must be taken after the color branch so that it holds the final
            // color.
            this.rect = new ControlScaleRectangle(this, elem);
            this.backgroundColorSave = this.BackColor;
        }   
        /// <summary>
        /// Left button starts a drag; right button makes this the only marked control for the
        /// context menu. A plain click then makes an unmarked control the sole selection, and
        /// Shift-click toggles it.
        /// </summary>
        private void OnOff_MouseDown(Object sender, MouseEventArgs e) {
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
                if(!elem.shiftEnable)elem.demarkAllControls();
                markControl(true);
            } else if (isMarked() && elem.shiftEnable) {
                demarkControl(true);
            }
            elem.scaleFrameHandler(this);
            
        }

        private void OnOff_MouseMove(Object sender, MouseEventArgs e) {
            if (moveEnable) {
                int incX = e.X - xStart;
                int incY = e.Y - yStart;
                elem.controlMouseMove(incX, incY);
            }
        }

        private void OnOff_MouseUp(Object sender, MouseEventArgs e) {
            if (moveEnable) {
                moveEnable = false;
                elem.acceptPositionHandler();
            }
        }

        private void OnOff_KeyDown(Object sender, KeyEventArgs e) {
            elem.keyDownHandler(this, e);
        }
        private void OnOff_KeyUp(Object sender, KeyEventArgs e) {
            elem.keyUpHandler(this, e);
        }

        /// <summary>
        /// Does nothing while Shift is held. With clear set, this becomes the only marked control
        /// before the Eigen_OnOff window is built, translated and shown without blocking.
        /// </summary>
        public void openSettingsMenu(XMLUtil ddf, MultiLanguageHelper language, SettingsSaveHelper save, bool clear) {
            if (!elem.shiftEnable) {
                if (clear) {
                    elem.demarkAllControls();
                    markControl(true);
                }
                Eigen_OnOff window = new Eigen_OnOff(this, ddf, save, language);
                language.TranslateAllControlls(window, window.toolTip1);
                language.TranslateContextMenu(window.contextMenu);
                window.Show();
            }
        }

        /// <summary>
        /// Off-grid positions jump to the next or previous grid line depending only on the sign of
        /// newX, e.g. Raster 8 and Left 13 give 16 or 8; with Alt, or on the grid, Left moves by
        /// newX. The Raster setting must not be zero.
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

        public void markControl(bool selfInput) {
            if (selfInput) {
                elem.markedControls.Add(myKey, this);
            }
            this.BackColor = SystemColors.Highlight;
            rect.drawRectangle();
            this.Focus();
        }

        /// <summary>
        /// Removal from the collection needs the key, this instance and selfErase together; the
        /// color and rectangle are reset in any case.
        /// </summary>
        public void demarkControl(bool selfErase) {
            this.BackColor = this.backgroundColorSave;
            if (elem.markedControls.ContainsKey(myKey) && elem.markedControls.ContainsValue(this) && selfErase) {
                elem.markedControls.Remove(myKey);
            }
            rect.removeRectangle();
        }

        public bool isMarked() { return elem.markedControls.ContainsValue(this); }

        public XmlNode getXmlNode() { return ControlNode; }

        public bool getPositionChanged() { return ((this.Top != cTopStart) || (this.Left != cLeftStart)); }

        public IDDFControl containsControl(Control searchControl) { return null; }

        public void removeRectangle() { rect.removeRectangle(); }

        public void drawRectangle() { rect.drawRectangle(); }

        public bool isDeletable() { return true; }

        public bool hasProperties() { return true; }

        public int maxCountInDDF() { return -1; }

        /// <summary>
        /// Disposes the previous scaled Image, then picks a square size of Height-4, or Width-4
        /// when the width is below that, capped at the original bitmap's height. Height 30 and
        /// Width 100 give 26, cut to 16 for a 16-pixel icon; Height 40 and Width 20 give 16. A size
        /// of zero or less makes the Bitmap constructor throw, which is logged and leaves Image
        /// null.
        /// </summary>
        public void getHelpControlSize() {
            if (originalImage != null) {
                if (this.Image != null) {
                    this.Image.Dispose();
                    this.Image = null;
                }
                int newSize = this.Height-4;
                if (this.Width < newSize) newSize = this.Width-4;// Highest yet possible size
                if (newSize > originalImage.Height) newSize = originalImage.Height; //reduce Size for greater control

                try {
                    this.Image = new Bitmap(originalImage, new Size(newSize, newSize));
                } catch (Exception ex) {
                    Console.WriteLine("Command, getHelpControlSize: " + ex.Message);
                }
            }
        }
    }
}
