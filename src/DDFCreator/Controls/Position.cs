/*
 * Shows a position control from the document's XML as a draggable panel in the designer. The panel
 * holds a black backing panel with four quadrant panels, a vertical track bar on the right and a
 * horizontal one along the bottom. Every part sends its mouse and key events to the same handlers
 * as the panel, so a press anywhere selects the control and starts a drag. Selection lives in
 * elem.markedControls, and marking or demarking recolours the parts and shows or hides the scale
 * rectangle. Keyboard and drag moves go through elem, and moveControlX and moveControlY snap to
 * the Raster setting unless elem.altEnabled is set.
 */
namespace DDFCreator.Controls
{
    using DDFCreator.ControlWindows;
    using DDFCreator.HelpClass;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;

    public class Position : Panel, IDDFControl
    {
        /// <summary>
        /// Key of this control's entry in elem.markedControls; each instance creates its own, so
        /// the entry is added and removed through it.
        /// </summary>
        private KeyClass myKey = new KeyClass();
        /// <summary>
        /// Indexes 0 to 3 are the quadrants and index 4 is the black panel that contains them; the
        /// gaps between quadrants leave the black showing as lines.
        /// </summary>
        private Panel[] HelpPanel = new Panel[5];
        private Utils.ElementUtil elem;
        private XmlNode ControlNode;
        private bool moveEnable = false;
        /// <summary>
        /// Press point at drag start, in the coordinates of the part that got the press; mouse-move
        /// measures offsets from it.
        /// </summary>
        private int xStart;
        private int yStart;
        /// <summary>
        /// Location at the last left press, read by getPositionChanged; both stay 0 until the first
        /// press.
        /// </summary>
        private int cTopStart;
        private int cLeftStart;
        private ControlScaleRectangle rect;
        private TrackBar tb1 = new TrackBar();
        private TrackBar tb2 = new TrackBar();

        public Position(XmlNode node, Utils.ElementUtil elem)
        {
            this.ControlNode = node;
            this.elem = elem;
            this.rect = new ControlScaleRectangle(this, elem);

            // Each attribute must exist and hold an integer: a missing one throws
            // NullReferenceException, and bad text makes Convert throw FormatException.
            int top = Convert.ToInt32(node.Attributes["top"].InnerText);
            int left = Convert.ToInt32(node.Attributes["left"].InnerText);
            int height = Convert.ToInt32(node.Attributes["height"].InnerText);
            int width = Convert.ToInt32(node.Attributes["width"].InnerText);

            this.BackColor = SystemColors.Info;
            this.BorderStyle = BorderStyle.None;
            this.Size = new Size(width, height);
            this.MouseDown += new MouseEventHandler(Position_MouseDown);
            this.MouseMove += new MouseEventHandler(Position_MouseMove);
            this.MouseUp += new MouseEventHandler(Position_MouseUp);
            this.DoubleClick += new EventHandler(elem.Mouse_DoubleClick_Control_Handler);
            this.KeyDown += new KeyEventHandler(Position_KeyDown);
            this.KeyUp += new KeyEventHandler(Position_KeyUp);

            for (int i = 0; i < 5; i++)
            {
                this.HelpPanel[i] = new Panel();
            }

            this.Top = top;
            this.Left = left + 4;
            this.getHelpPanels();

            this.Controls.Add(this.tb1);
            this.Controls.Add(this.tb2);
        }

        /// <summary>
        /// Hooks all five panels and both track bars to this control's handlers so any part acts
        /// for the whole control. It then nests quadrants 0 to 3 in panel 4 and panel 4 in this
        /// panel, and lays them out.
        /// </summary>
        private void getHelpPanels()
        {
            foreach (Panel p in this.HelpPanel)
            {
                p.MouseDown += new MouseEventHandler(Position_MouseDown);
                p.MouseMove += new MouseEventHandler(Position_MouseMove);
                p.MouseUp += new MouseEventHandler(Position_MouseUp);
                p.DoubleClick += new EventHandler(elem.Mouse_DoubleClick_Control_Handler);
                p.KeyDown += new KeyEventHandler(HelpPanel_KeyDown);
                p.KeyUp += new KeyEventHandler(HelpPanel_KeyUp);
                p.BackColor = SystemColors.Info;

                if (!p.Equals(this.HelpPanel[4]))
                {
                    this.HelpPanel[4].Controls.Add(p);
                }
                else
                {
                    this.Controls.Add(p);
                }
            }

            // The loop gave every panel the Info colour, so this runs after it to turn only the
            // backing panel black.
            this.HelpPanel[4].BackColor = Color.Black;

            this.tb1.AutoSize = false;
            this.tb1.Orientation = Orientation.Vertical;
            this.tb1.TickStyle = TickStyle.TopLeft;

            this.tb2.AutoSize = false;
            this.tb2.TickStyle = TickStyle.TopLeft;

            this.tb1.MouseDown += new MouseEventHandler(Position_MouseDown);
            this.tb2.MouseDown += new MouseEventHandler(Position_MouseDown);

            this.tb1.MouseMove += new MouseEventHandler(Position_MouseMove);
            this.tb1.MouseUp += new MouseEventHandler(Position_MouseUp);

            this.tb2.MouseMove += new MouseEventHandler(Position_MouseMove);
            this.tb2.MouseUp += new MouseEventHandler(Position_MouseUp);

            this.tb1.KeyDown += new KeyEventHandler(HelpPanel_KeyDown);
            this.tb1.KeyUp += new KeyEventHandler(HelpPanel_KeyUp);
            this.tb1.Click += new EventHandler(elem.Mouse_Click_Control_Handler);

            this.tb2.Click += new EventHandler(elem.Mouse_Click_Control_Handler);
            this.tb2.KeyDown += new KeyEventHandler(HelpPanel_KeyDown);
            this.tb2.KeyUp += new KeyEventHandler(HelpPanel_KeyUp);

            this.getHelpControlSize();
        }

        /// <summary>
        /// Lays out the parts from the current size and keeps a 25-pixel strip at the right and
        /// bottom for the track bars. For a 125 x 125 control, the grid area is 100 x 100. Each
        /// quadrant is 49 x 49 at (left, top) (1,1), (1,51), (51,1) and (51,51). tb2 is 94 x 17 at
        /// (3,100), and tb1 is 17 x 94 at (100,3).
        /// </summary>
        public void getHelpControlSize()
        {
            int height = this.Height - 25;
            int width = this.Width - 25;

            this.HelpPanel[0].Top = 1;
            this.HelpPanel[0].Left = 1;

            this.HelpPanel[1].Top = (height / 2) + 1;
            this.HelpPanel[1].Left = 1;

            this.HelpPanel[2].Top = 1;
            this.HelpPanel[2].Left = (width / 2) + 1;

            this.HelpPanel[3].Top = (height / 2) + 1;
            this.HelpPanel[3].Left = (width / 2) + 1;

            for (int i = 0; i < 4; i++)
            {
                this.HelpPanel[i].Size = new Size(width / 2 - 1, height / 2 - 1);
            }

            this.HelpPanel[4].Top = 0;
            this.HelpPanel[4].Left = 0;
            this.HelpPanel[4].Size = new Size(width, height);

            this.tb2.Height = 17;
            this.tb2.Width = this.Width - 31;
            this.tb2.Top = this.Height - 25;
            this.tb2.Left = (this.Width - 25 - this.tb2.Width) / 2;

            this.tb1.Height = this.Height - 31;
            this.tb1.Width = 17;
            this.tb1.Top = (this.Height - 25 - this.tb1.Height) / 2;
            this.tb1.Left = this.Width - 25;
        }

        /// <summary>
        /// Does nothing while elem.shiftEnable is set. With clear true, the selection is first
        /// reduced to this control. An Eigen_Position window for the XML node is then translated
        /// and shown without blocking.
        /// </summary>
        public void openSettingsMenu(Utils.XMLUtil ddf, Utils.MultiLanguageHelper language, Utils.SettingsSaveHelper save, bool clear)
        {
            if (!this.elem.shiftEnable)
            {
                if (clear)
                {
                    this.elem.demarkAllControls();
                    this.markControl(true);
                }

                Eigen_Position ePos = new Eigen_Position(this.ControlNode, ddf, language);
                language.TranslateAllControlls(ePos, ePos.toolTip1);
                ePos.Show();
            }
        }

        /// <summary>
        /// Unless elem.altEnabled is set, an off-grid Left first snaps to the next grid line in the
        /// direction of the move, whatever the step size. With raster 10 and Left 23, newX 5 gives
        /// 30, -5 gives 20, and 0 leaves 23. On the grid or with alt, newX is simply added, so 30
        /// plus 5 gives 35. A raster of 0 makes the % throw DivideByZeroException.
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
        /// With selfInput true, this control is added under myKey, with no check for an existing
        /// entry; with false, only the look changes.
        /// </summary>
        public void markControl(bool selfInput)
        {
            if (selfInput)
            {
                this.elem.markedControls.Add(this.myKey, this);
            }

            // Panel 4 is skipped so the grid lines stay black.
            this.tb1.BackColor = this.tb2.BackColor = SystemColors.Highlight;

            foreach (Panel p in this.HelpPanel)
            {
                if (!p.Equals(this.HelpPanel[4]))
                {
                    p.BackColor = SystemColors.Highlight;
                }
            }

            this.rect.drawRectangle();
            this.Focus();
        }

        /// <summary>
        /// The entry is removed only when selfErase is true and both myKey and this control are
        /// present. With false, only the colours and scale rectangle are reset.
        /// </summary>
        public void demarkControl(bool selfErase)
        {
            this.tb1.BackColor = this.tb2.BackColor = SystemColors.Info;

            foreach (Panel p in this.HelpPanel)
            {
                if (!p.Equals(this.HelpPanel[4]))
                {
                    p.BackColor = SystemColors.Info;
                }
            }

            if (this.elem.markedControls.ContainsKey(this.myKey) && this.elem.markedControls.ContainsValue(this) && selfErase)
            {
                this.elem.markedControls.Remove(myKey);
            }

            this.rect.removeRectangle();
        }

        public bool isMarked()
        {
            return this.elem.markedControls.ContainsValue(this);
        }

        public System.Xml.XmlNode getXmlNode()
        {
            return this.ControlNode;
        }

        /// <summary>
        /// True when the location differs from the one saved at the last left press.
        /// </summary>
        public bool getPositionChanged()
        {
            return this.Left != this.cLeftStart || this.Top != this.cTopStart;
        }

        /// <summary>
        /// Maps one of this control's parts back to the control, so a caller holding a child panel
        /// or track bar can find its owner. Any other control, including this panel itself, gives
        /// null.
        /// </summary>
        public IDDFControl containsControl(Control searchControl)
        {
            if (searchControl.Equals(this.tb1) || searchControl.Equals(this.tb2) ||
                searchControl.Equals(this.HelpPanel[0]) || searchControl.Equals(this.HelpPanel[1]) ||
                searchControl.Equals(this.HelpPanel[2]) || searchControl.Equals(this.HelpPanel[3]) ||
                searchControl.Equals(this.HelpPanel[4]))
                return this;
            else
                return null;
        }

        public void removeRectangle()
        {
            this.rect.removeRectangle();
        }

        public void drawRectangle()
        {
            this.rect.drawRectangle();
        }

        /// <summary>
        /// A left press starts a drag and saves the press point and location. A right press enables
        /// the control menu and makes this the only marked control. After that, an unmarked control
        /// is marked, clearing the others unless shift is held, while shift on a marked control
        /// unmarks it, so shift-clicks toggle it.
        /// </summary>
        private void Position_MouseDown(object sender, MouseEventArgs e)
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

        /// <summary>
        /// Sends only the offset from the press point and does not move anything here; a press at
        /// (10,10) and a move to (14,7) send (4,-3).
        /// </summary>
        private void Position_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.moveEnable)
            { 
                int diffX = e.X - this.xStart;
                int diffY = e.Y - this.yStart;
                this.elem.controlMouseMove(diffX, diffY);
            }
        }

        /// <summary>
        /// Only the release that ends a left drag calls elem.acceptPositionHandler.
        /// </summary>
        private void Position_MouseUp(object sender, MouseEventArgs e)
        {
            if (this.moveEnable)
            {
                this.moveEnable = false;
                this.elem.acceptPositionHandler();
            }
        }
        
        private void Position_KeyDown(object sender, KeyEventArgs e)
        {
            this.elem.keyDownHandler(this, e);
        }

        private void Position_KeyUp(object sender, KeyEventArgs e)
        {
            this.elem.keyUpHandler(this, e);
        }

        private void HelpPanel_MouseDown(object sender, MouseEventArgs e)
        {
            this.Position_MouseDown(sender, e);
        }

        private void HelpPanel_KeyDown(object sender, KeyEventArgs e)
        {
            this.Position_KeyDown(sender, e);
        }

        private void HelpPanel_KeyUp(object sender, KeyEventArgs e)
        {
            this.Position_KeyUp(sender, e);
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
            return 1;
        }
    }
}
