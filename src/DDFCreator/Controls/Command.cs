/*
 * Shows a command button, with an optional colour and icon, as a draggable, selectable control on
 * the design surface, built from one XML control node. The constructor reads position, size,
 * caption, colour and icon from the node, then creates the scale rectangle and saves the resulting
 * background colour. Mouse-down records the drag start and updates the shared selection in
 * elem.markedControls. Mouse-move forwards the offset to elem, and mouse-up asks elem to accept
 * the position. Marking paints the Highlight colour and unmarking restores the saved colour, while
 * getHelpControlSize rescales the icon to the button's current size.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using DDFCreator.ControlWindows;
using DDFCreator.Utils;
using System.IO;

namespace DDFCreator.Controls
{
    public class Command : Button, IDDFControl
    {
        private XmlNode ControlNode;
        private ElementUtil elem;
        private ControlScaleRectangle rect;
        /// <summary>
        /// Identity object under which this instance is stored in elem.markedControls.
        /// </summary>
        private HelpClass.KeyClass myKey = new HelpClass.KeyClass();
        private int xStart;
        private int yStart;
        private bool moveEnable = false;
        /// <summary>
        /// Position at the last left-button press, used by getPositionChanged; both stay 0 until
        /// the first press.
        /// </summary>
        private int cTopStart;
        private int cLeftStart;
        /// <summary>
        /// BackColor as set by the constructor; marking overwrites BackColor, so demarkControl
        /// restores it from here.
        /// </summary>
        private Color backgroundColorSave;
        /// <summary>
        /// Icon at its loaded size; getHelpControlSize scales a fresh copy from it each time, so
        /// repeated resizing never starts from an already shrunk image.
        /// </summary>
        private Bitmap originalImage;
        
        public Command(XmlNode node, ElementUtil elem, XMLUtil ddf, SettingsSaveHelper save)
        {
            this.ControlNode = node;
            this.elem = elem;
            this.MouseDown += new MouseEventHandler(Command_MouseDown);
            this.MouseMove += new MouseEventHandler(Command_MouseMove);
            this.MouseUp += new MouseEventHandler(Command_MouseUp);
            // Clicks go to elem's shared handler.
            this.Click += new EventHandler(elem.Mouse_Click_Control_Handler);
            this.KeyDown += new KeyEventHandler(Command_KeyDown);
            this.KeyUp += new KeyEventHandler(Command_KeyUp);
            // top, left and caption are read directly, so a missing attribute throws here.
            this.Top = Convert.ToInt32(node.Attributes["top"].InnerText);
            this.Left = Convert.ToInt32(node.Attributes["left"].InnerText);
            this.Height = Convert.ToInt32(ParseDDFUtil.getDefault(node, "height"));
            this.Width = Convert.ToInt32(ParseDDFUtil.getDefault(node, "width"));            
            this.Text = node.Attributes["caption"].InnerText;
            if (node.Attributes["color"] == null)
            {
                this.BackColor = SystemColors.Control;
            }
            else
            {
                try
                {
                    // Expects a form like #RRGGBB: the first character is skipped and three
                    // two-digit hex pairs follow. For example, #FF8000 gives 255, 128, 0. A
                    // shorter or non-hex value throws, and the button falls back to the system
                    // control colour.
                    string tmp = node.Attributes["color"].InnerText;
                    int rTmp = Convert.ToInt32(tmp.Substring(1, 2), 16);
                    int gTmp = Convert.ToInt32(tmp.Substring(3, 2), 16);
                    int bTmp = Convert.ToInt32(tmp.Substring(5, 2), 16);
                    this.BackColor = Color.FromArgb(rTmp, gTmp, bTmp);
                }
                catch(Exception ex)
                {
                    Console.WriteLine("Command, Konstruktor: " + ex.Message);
                    this.BackColor = SystemColors.Control;
                }
            }

            if (node.Attributes["icon"] != null)
            {
                try
                {
                    // iconPath is ElementUtil.cdDotDot of the imageFolderPath setting followed by
                    // \Icons\ and the icon file name; loadImage receives it together with the bare
                    // name and "icons".
                    string iconPath = ElementUtil.cdDotDot(save.GetSetting("imageFolderPath")) + "\\Icons\\" + node.Attributes["icon"].InnerText;
                    this.originalImage = ddf.zipUtil.loadImage(node.Attributes["icon"].InnerText, iconPath, "icons");
                    // Icon on the left and caption on the right.
                    this.ImageAlign = ContentAlignment.MiddleLeft;
                    this.TextAlign = ContentAlignment.MiddleRight;
                    // Sizes the icon now; a load or scaling error only leaves the button without
                    // an icon.
                    this.getHelpControlSize();
                }
                catch(Exception ex)
                {
                    Console.WriteLine("Command, Konstruktor: " + ex.Message);
                }
            }
            
            this.rect = new ControlScaleRectangle(this, elem);
            // Saved after the colour attribute was applied, so unmarking returns to the node's
            // colour or the fallback.
            this.backgroundColorSave = this.BackColor;            
        }

        private void Command_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button.Equals(MouseButtons.Left))
            {
                // A left press starts a drag and remembers where it began.
                this.moveEnable = true;
                this.xStart = e.X;
                this.yStart = e.Y;                
                this.cLeftStart = this.Left;
                this.cTopStart = this.Top;
            }
            else if (e.Button.Equals(MouseButtons.Right))
            {
                // A right press enables the context menu and selects this button alone.
                elem.menuEnableClickOnControl(this);
                elem.demarkAllControls();
                this.markControl(true);
            }
			
			// An unmarked button is marked, replacing the selection unless Shift is held. A marked
			// one is unmarked with Shift, which also undoes the marking done by a right click
			// above.
			if(!this.isMarked())
			{
	            if (!elem.shiftEnable)
	            {
	                elem.demarkAllControls();
	            }
	            this.markControl(true);
			}
			else if(this.isMarked() && elem.shiftEnable)
			{
				this.demarkControl(true);
			}					
            elem.scaleFrameHandler(this);
        }

        private void Command_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.moveEnable)
            {
                // Offset from the press point. For example, pressed at (10,4) and now at (6,9)
                // gives (-4,5).
                int xT = e.X - this.xStart;
                int yT = e.Y - this.yStart;               
                elem.controlMouseMove(xT, yT);
            }
        }

        private void Command_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a drag started by the left button is accepted.
            if (this.moveEnable)
            {                
                this.moveEnable = false;  
                elem.acceptPositionHandler();
            }
        }

        private void Command_KeyDown(object sender, KeyEventArgs e)
        {
            elem.keyDownHandler(this, e);            
        }

        private void Command_KeyUp(object sender, KeyEventArgs e)
        {
            elem.keyUpHandler(this, e);            
        }

        public void openSettingsMenu(XMLUtil ddf, MultiLanguageHelper language, SettingsSaveHelper save, bool clear)
        {
            // Skipped while Shift is held. The dialog receives the control itself plus the
            // settings helper, and its context menu is translated as well as its controls.
            if (!elem.shiftEnable)
            {
                if (clear)
                {
                    elem.demarkAllControls();
                    this.markControl(true);
                }
                Eigen_Command dlg = new Eigen_Command(this, ddf, save, language);
                language.TranslateAllControlls(dlg, dlg.toolTip1);
				language.TranslateContextMenu(dlg.contextMenu);
                dlg.Show();
            }
        }

        public void moveControlX(int newX)
        {                       
            // Snaps to the grid unless Alt is held. For example, with raster 8 and Left 13 the
            // overhang is 5, so a positive move gives 16 and a negative one 8. An aligned control
            // moves by newX. Raster must not be 0, because it is the modulus.
            int raster = elem.ddf.save.GetSettingInt("Raster");
            int overhang = this.Left % raster;
            if (!elem.altEnabled && overhang != 0)
            {
                if (newX > 0)
                    this.Left = this.Left + (raster - overhang);
                else if (newX < 0)
                    this.Left = this.Left - overhang;
            }
            else
            {
                this.Left = this.Left + newX;
            }
            this.rect.getRectanglePosition();
        }

        public void moveControlY(int newY)
        {
            // Same snapping rule, applied to Top.
            int raster = elem.ddf.save.GetSettingInt("Raster");
            int overhang = this.Top % raster;
            if (!elem.altEnabled && overhang != 0)
            {
                if (newY > 0)
                    this.Top = this.Top + (raster - overhang);
                else if (newY < 0)
                    this.Top = this.Top - overhang;
            }
            else
            {
                this.Top = this.Top + newY;
            }
            this.rect.getRectanglePosition();               
        }

        public void markControl(bool selfInput)
        {
            if (selfInput)
            {
                // With selfInput false only the look changes and markedControls is left as it is.
                elem.markedControls.Add(myKey, this);
            }
            this.BackColor = SystemColors.Highlight;
            this.rect.drawRectangle();
            this.Focus();
        }

        public void demarkControl(bool selfErase)
        {          
            // Restores the saved colour rather than a fixed one.
            this.BackColor = this.backgroundColorSave;
            // The entry is removed only when selfErase is set and this button is stored under its
            // own key.
            if (elem.markedControls.ContainsKey(myKey) && elem.markedControls.ContainsValue(this) && selfErase)
            {
                elem.markedControls.Remove(myKey);          
            }
            this.rect.removeRectangle();
        }

        public bool isMarked()
        {
            return elem.markedControls.ContainsValue(this); 
        }

        public XmlNode getXmlNode()
        {
            return this.ControlNode;
        }

        public bool getPositionChanged()
        {
            // True when the button sits elsewhere than at the last left-button press.
            if ((this.Top != this.cTopStart) || (this.Left != this.cLeftStart))
                return true;
            else
                return false;
        }

        public IDDFControl containsControl(Control searchControl)
        {
            // Always null for this control.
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
            // Always -1 for this control type.
            return -1;
        }

        public void getHelpControlSize()
        {
            // Does nothing without a loaded icon; the previous scaled image is disposed before a
            // new one is made.
            if (originalImage != null)
            {
                if (this.Image != null)
                {
                    this.Image.Dispose();
                    this.Image = null;
                }

                // Square icon side: 4 less than the height, or 4 less than the width if the width
                // is smaller than that, capped at the icon's own height. For example, Height 30
                // and Width 100 give 26, capped to 16 for a 16-pixel icon; Height 30 and Width 20
                // give 16.
                int size = this.Height - 4;
                if (this.Width < size)
                    size = this.Width - 4;
                if (size > originalImage.Height)
                    size = originalImage.Height;

                try
                {
                    // A side of zero or less, as on a very small button, makes the Bitmap
                    // constructor throw; the error is logged and the button shows no icon.
                    this.Image = new Bitmap(originalImage, new Size(size, size));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Command, getHelpControlSize: " + ex.Message);
                }
            }
        }

        private bool ImageCallback()
        {
            return false;
        }
    }
}
