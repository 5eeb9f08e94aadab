/*
 * Designer control that shows the device picture as a movable, selectable element. Its position
 * comes from the node's top and left attributes, which must be present, and its size comes from
 * ParseDDFUtil.getDefault. The picture is named by the root node's image attribute; if loading
 * fails, the error is logged and the control stays blank. Mouse handlers pass drag offsets and
 * selection changes to the shared ElementUtil. Marking is kept in elem.markedControls under this
 * control's own KeyClass key, and maxCountInDDF reports one.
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
    /// Shows the image of the device, named by the attribute image of the root node.
    /// The image comes from the loaded zip file, else from the image folder of the settings.
    /// </summary>
    public class Deviceimage : PictureBox, IDDFControl {
        private XmlNode ControlNode;
        private ElementUtil elem;
        private ControlScaleRectangle rect;
        /// <summary>
        /// Mouse point and control position recorded at the last left press; both the drag offset
        /// and getPositionChanged are measured against them.
        /// </summary>
        private int xStart, yStart, cTopStart, cLeftStart;
        private bool moveEnable = false;
        private KeyClass myKey = new KeyClass();

        public Deviceimage(XmlNode node, ElementUtil elem, MultiLanguageHelper language, XMLUtil ddf, SettingsSaveHelper save) {
            this.ControlNode = node;
            this.elem = elem;
            this.SizeMode = PictureBoxSizeMode.StretchImage;

            this.MouseDown += new MouseEventHandler(Deviceimage_MouseDown);
            this.MouseMove += new MouseEventHandler(Deviceimage_MouseMove);
            this.MouseUp += new MouseEventHandler(Deviceimage_MouseUp);
            this.DoubleClick += new EventHandler(elem.Mouse_DoubleClick_Control_Handler);
            this.KeyDown += new KeyEventHandler(Deviceimage_KeyDown);
            this.KeyUp += new KeyEventHandler(Deviceimage_KeyUp);

            this.Top = Convert.ToInt32(node.Attributes["top"].InnerText);
            this.Left = Convert.ToInt32(node.Attributes["left"].InnerText);
            this.Height = Convert.ToInt32(ParseDDFUtil.getDefault(node, "height"));
            this.Width = Convert.ToInt32(ParseDDFUtil.getDefault(node, "width"));

            XmlAttribute image = ddf.getRootNode().Attributes["image"];
            if (image != null) {
                try {
                    this.Image = ddf.zipUtil.loadImage(image.InnerText, save.GetSetting("imageFolderPath") + "\\" + image.InnerText, "");
                } catch (Exception ex) {
                    Console.WriteLine("Deviceimage, Konstruktor: " + ex.Message);
                }
            }
            this.rect = new ControlScaleRectangle(this, elem);
        }

        private void Deviceimage_MouseDown(Object sender, MouseEventArgs e) {
            // A left press starts a drag. A right press hands the control to
            // elem.menuEnableClickOnControl and makes it the only marked control.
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
            // After that: an unmarked control becomes marked, and others are cleared unless shift
            // is held. A marked control clicked with shift becomes unmarked; a marked one clicked
            // without shift stays marked.
            if (!isMarked()) {
                if (!elem.shiftEnable) elem.demarkAllControls();
                markControl(true);
            } else if (isMarked() && elem.shiftEnable) {
                demarkControl(true);
            }
            elem.scaleFrameHandler(this);
        }

        private void Deviceimage_MouseMove(Object sender, MouseEventArgs e) {
            if (moveEnable) {
                // The offset is measured from the point pressed inside the control, e.g. pressed
                // at (10, 5) and now at (14, 5) gives controlMouseMove(4, 0).
                elem.controlMouseMove(e.X - xStart, e.Y - yStart);
            }
        }

        private void Deviceimage_MouseUp(Object sender, MouseEventArgs e) {
            if (moveEnable) {
                moveEnable = false;
                // Only a drag begun by a left press ends here, and elem.acceptPositionHandler is
                // then called once.
                elem.acceptPositionHandler();
            }
        }

        private void Deviceimage_KeyDown(Object sender, KeyEventArgs e) {
            elem.keyDownHandler(this, e);
        }

        private void Deviceimage_KeyUp(Object sender, KeyEventArgs e) {
            elem.keyUpHandler(this, e);
        }

        public void openSettingsMenu(XMLUtil ddf, MultiLanguageHelper language, SettingsSaveHelper save, bool clear) {
            // Does nothing while shift is held. With clear set, the selection is first cut down to
            // this control, and then the property window opens modeless.
            if (!elem.shiftEnable) {
                if (clear) {
                    elem.demarkAllControls();
                    markControl(true);
                }
                Eigen_Deviceimage window = new Eigen_Deviceimage(this, ddf, save, language);
                language.TranslateAllControlls(window, window.toolTip1);
                window.Show();
            }
        }

        public void moveControlX(int newX) {
            int raster = elem.ddf.save.GetSettingInt("Raster");
            // Snaps to the Raster setting unless alt is held. With raster 10 and Left 23, a step
            // of +5 moves to 30, a step of -5 moves to 20, and a step of 0 leaves it at 23. Once
            // Left is on the grid, the step is added unchanged, e.g. 20 + 5 gives 25.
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
            // Same snapping as moveControlX, applied to Top.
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
            // markedControls.
            if (selfInput) {
                elem.markedControls.Add(myKey, this);
            }
            this.BackColor = SystemColors.Highlight;
            rect.drawRectangle();
            this.Focus();
        }

        public void demarkControl(bool selfErase) {
            this.BackColor = SystemColors.Info;
            // The entry is removed only when selfErase is set and this control is stored under its
            // own key; the color and the frame are reset either way.
            if (elem.markedControls.ContainsKey(myKey) && elem.markedControls.ContainsValue(this) && selfErase) {
                elem.markedControls.Remove(myKey);
            }
            rect.removeRectangle();
        }

        public bool isMarked() { return elem.markedControls.ContainsValue(this); }

        public XmlNode getXmlNode() { return ControlNode; }

        /// <summary>
        /// Compares with the position at the last left press; before any press both start values
        /// are 0.
        /// </summary>
        public bool getPositionChanged() { return ((this.Top != cTopStart) || (this.Left != cLeftStart)); }

        public IDDFControl containsControl(Control searchControl) { return null; }

        public void removeRectangle() { rect.removeRectangle(); }

        public void drawRectangle() { rect.drawRectangle(); }

        public bool isDeletable() { return true; }

        public bool hasProperties() { return true; }

        /// <summary>
        /// One per DDF; the interface uses -1 for unlimited.
        /// </summary>
        public int maxCountInDDF() { return 1; }

        public void getHelpControlSize() { }
    }
}
