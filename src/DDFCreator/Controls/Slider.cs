/*
 * Shows a slider from the document's XML as a track bar in the designer. Its events go to the same
 * elem handlers as the other controls. A left press starts a drag whose offsets go to
 * elem.controlMouseMove, and selection lives in elem.markedControls under this control's own key.
 * Moves snap to the Raster setting, and because the slider has no child parts, its layout and
 * child lookup methods do nothing.
 */
namespace DDFCreator.Controls
{
    using DDFCreator.ControlWindows;
    using DDFCreator.HelpClass;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;

    public class Slider : TrackBar, IDDFControl
    {
        private XmlNode ControlNode;
        private Utils.ElementUtil elem;
        private bool moveEnable = false;
        private int xStart;
        private int yStart;
        private int cTopStart;
        private int cLeftStart;
        /// <summary>
        /// Key of this control's entry in elem.markedControls.
        /// </summary>
        private KeyClass myKey = new KeyClass();
        private ControlScaleRectangle rect;

        public Slider(XmlNode node, Utils.ElementUtil elem)
        {
            this.ControlNode = node;
            this.elem = elem;

            // AutoSize is turned off first so the explicit Height below is not overridden by the
            // track bar's default height.
            this.AutoSize = false;
            // The stored height is reduced by 11 pixels on screen, so a height of 45 in the XML
            // gives 34.
            this.Height = Convert.ToInt32(node.Attributes["height"].InnerText) - 11;
            this.Width = Convert.ToInt32(node.Attributes["width"].InnerText);
            this.Top = Convert.ToInt32(node.Attributes["top"].InnerText);
            this.Left = Convert.ToInt32(node.Attributes["left"].InnerText);
            this.TabIndex = 1;

            this.MouseDown += new MouseEventHandler(Slider_MouseDown);
            this.MouseUp += new MouseEventHandler(Slider_MouseUp);
            this.KeyDown += new KeyEventHandler(Slider_KeyDown);
            this.MouseMove += new MouseEventHandler(Slider_MouseMove);
            this.KeyUp += new KeyEventHandler(Slider_KeyUp);
            this.Click += new EventHandler(elem.Mouse_Click_Control_Handler);

            this.rect = new ControlScaleRectangle(this, elem);
        }

        /// <summary>
        /// Same selection rules as in Position: a left press records the drag start, and
        /// shift-clicking a marked slider unmarks it.
        /// </summary>
        private void Slider_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button.Equals(MouseButtons.Left))
            {
                this.moveEnable = true;
                this.xStart = e.X;
                this.yStart = e.Y;
                this.cLeftStart = this.Left;
                this.cTopStart = this.Top;
            }
            else if (e.Button.Equals(MouseButtons.Right))
            {
                this.elem.menuEnableClickOnControl(this);
                this.elem.demarkAllControls();
                this.markControl(true);
            }

            if (!this.isMarked())
            {
                if (!this.elem.shiftEnable)
                {
                    this.elem.demarkAllControls();
                }
                this.markControl(true);
            }
            else if (this.isMarked() && this.elem.shiftEnable)
            {
                this.demarkControl(true);
            }

            this.elem.scaleFrameHandler(this);
        }

        private void Slider_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.moveEnable)
            {
                this.moveEnable = false;
                this.elem.acceptPositionHandler();
            }
        }

        /// <summary>
        /// Sends the offset from the press point to elem and does not move the slider itself.
        /// </summary>
        private void Slider_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.moveEnable)
            {
                int diffX = e.X - this.xStart;
                int diffY = e.Y - this.yStart;
                this.elem.controlMouseMove(diffX, diffY);
            }
        }

        private void Slider_KeyDown(object sender, KeyEventArgs e)
        {
            this.elem.keyDownHandler(this, e);
        }

        private void Slider_KeyUp(object sender, KeyEventArgs e)
        {
            this.elem.keyUpHandler(this, e);
        }

        public void openSettingsMenu(Utils.XMLUtil ddf, Utils.MultiLanguageHelper language, Utils.SettingsSaveHelper save, bool clear)
        {
            if (!this.elem.shiftEnable)
            {
                if (clear)
                {
                    this.elem.demarkAllControls();
                    this.markControl(true);
                }

                Eigen_Slider eSlider = new Eigen_Slider(this.ControlNode, ddf, language);
                language.TranslateAllControlls(eSlider, eSlider.toolTip1);
                eSlider.Show();
            }
        }

        /// <summary>
        /// Snaps an off-grid Left to the next grid line in the direction of the move unless alt is
        /// held. With raster 10, Left 23 moves to 30 for newX 5 and to 20 for newX -5.
        /// </summary>
        public void moveControlX(int newX)
        {
            int raster = this.elem.ddf.save.GetSettingInt("Raster");
            int mod = this.Left % raster;

            if (!this.elem.altEnabled && mod != 0)
            {
                if (newX > 0)
                    this.Left += raster - mod;
                else if (newX < 0)
                    this.Left -= mod;
            }
            else
            {
                this.Left += newX;
            }

            this.rect.getRectanglePosition();
        }

        /// <summary>
        /// Same snapping rule applied to Top.
        /// </summary>
        public void moveControlY(int newY)
        {
            int raster = this.elem.ddf.save.GetSettingInt("Raster");
            int mod = this.Top % raster;

            if (!this.elem.altEnabled && mod != 0)
            {
                if (newY > 0)
                    this.Top += raster - mod;
                else if (newY < 0)
                    this.Top -= mod;
            }
            else
            {
                this.Top += newY;
            }

            this.rect.getRectanglePosition();
        }

        /// <summary>
        /// The isMarked guard stops a second Add when the slider is already marked. The scale
        /// rectangle is still redrawn and focus taken in every case, so key events reach elem.
        /// </summary>
        public void markControl(bool selfInput)
        {
            if (!isMarked())
            {
                this.BackColor = SystemColors.Highlight;
                if (selfInput)
                {
                    this.elem.markedControls.Add(this.myKey, this);
                }
            }

            this.rect.drawRectangle();
            this.Focus();
        }

        /// <summary>
        /// Colour and entry change only while marked, and with selfErase false, the entry stays.
        /// The rectangle is removed every time.
        /// </summary>
        public void demarkControl(bool selfErase)
        {
            if (isMarked())
            {
                this.BackColor = SystemColors.Info;
                if (selfErase)
                {
                    this.elem.markedControls.Remove(this.myKey);
                }
            }

            this.rect.removeRectangle();
        }

        public void removeRectangle()
        {
            this.rect.removeRectangle();
        }

        public void drawRectangle()
        {
            this.rect.drawRectangle();
        }

        public bool isMarked()
        {
            return elem.markedControls.ContainsValue(this);
        }

        public System.Xml.XmlNode getXmlNode()
        {
            return this.ControlNode;
        }

        public bool getPositionChanged()
        {
            return this.Left != this.cLeftStart || this.Top != this.cTopStart;
        }

        /// <summary>
        /// The slider has no child parts to map back to it, so it always gives null.
        /// </summary>
        public IDDFControl containsControl(Control searchControl)
        {
            return null;
        }

        public bool isDeletable()
        {
            return true;
        }

        public bool hasProperties()
        {
            return true;
        }
        public int maxCountInDDF()
        {
            return -1;
        }

        /// <summary>
        /// No child parts exist, so there is nothing to lay out after a resize.
        /// </summary>
        public void getHelpControlSize()
        {

        }
    }
}
