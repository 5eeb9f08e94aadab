/*
 * Shows a colour-picker image as a draggable, selectable control on the design surface, built from
 * one XML control node. The constructor reads size and position from the node, loads one of two
 * bitmaps from the application folder and wires mouse and key events. Mouse-down records the press
 * point and starting position and updates the shared selection in elem.markedControls. Mouse-move
 * passes the offset from the press point to elem, and mouse-up asks elem to accept the new
 * position. moveControlX and moveControlY apply raster snapping and then reposition the scale
 * rectangle so its frame follows the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Drawing;
using DDFCreator.ControlWindows;
using DDFCreator.Utils;

namespace DDFCreator.Controls
{
    public class Colorpicker : PictureBox , IDDFControl
    {
        private XmlNode ControlNode;
        private ElementUtil elem;
        private ControlScaleRectangle rect;
        /// <summary>
        /// Identity object under which this instance is stored in elem.markedControls; each control
        /// has its own.
        /// </summary>
        private HelpClass.KeyClass myKey = new HelpClass.KeyClass();
        /// <summary>
        /// Mouse position inside the control at the left-button press, used as the origin for move
        /// offsets.
        /// </summary>
        private int xStart;
        private int yStart;
        private bool moveEnable = false;
        /// <summary>
        /// Top and Left at the last left-button press, compared by getPositionChanged; both stay 0
        /// until the first press.
        /// </summary>
        private int cTopStart;
        private int cLeftStart;

        public Colorpicker(XmlNode node, XMLUtil ddf, ElementUtil elem)
        {
            this.ControlNode = node;
            this.elem = elem;
            this.Height = Convert.ToInt32(ParseDDFUtil.getDefault(node, "height"));         
            this.MouseDown += new MouseEventHandler(Colorpicker_MouseDown);
            this.MouseUp += new MouseEventHandler(Colorpicker_MouseUp);
            this.MouseMove += new MouseEventHandler(Colorpicker_MouseMove);
            this.DoubleClick += new EventHandler(elem.Mouse_DoubleClick_Control_Handler);
            this.KeyDown += new KeyEventHandler(Colorpicker_KeyDown);
            this.KeyUp += new KeyEventHandler(Colorpicker_KeyUp);                            
            this.Width = Convert.ToInt32(ParseDDFUtil.getDefault(node, "width"));
            // top and left are read straight from the attributes, so both must be present and
            // numeric or the constructor throws here.
            this.Top = Convert.ToInt32(node.Attributes["top"].InnerText);
            this.Left = Convert.ToInt32(node.Attributes["left"].InnerText);
            this.SizeMode = PictureBoxSizeMode.StretchImage;
            // Created only after size and position are set.
            this.rect = new ControlScaleRectangle(this, elem);

            // Any failure while opening or decoding the file is swallowed, so the control still
            // appears, only without a picture.
            try
            {
                Stream bmp;
                Bitmap output;
                // A missing layout attribute or "1" selects cp.gxc, "2" selects cp2.gxc, and any
                // other value leaves the control without an image.
                if (node.Attributes["layout"] == null || node.Attributes["layout"].InnerText.Equals("1"))
                {
                    bmp = File.OpenRead(Application.StartupPath + "\\cp.gxc");
                    output = new Bitmap(bmp);
                    this.Image = output;
                    bmp.Close();
                }
                else if(node.Attributes["layout"].InnerText.Equals("2"))
                {
                    bmp = File.OpenRead(Application.StartupPath + "\\cp2.gxc");
                    output = new Bitmap(bmp);
                    this.Image = output;
                    bmp.Close();                  
                }
            }
            catch
            {

            }                        		
        }

        private void Colorpicker_MouseDown(object sender, MouseEventArgs e)
        {
            // The left button starts a drag by remembering the press point and the starting
            // position.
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
                // The right button enables the context menu for this control and makes it the only
                // selection.
                elem.menuEnableClickOnControl(this);
                elem.demarkAllControls();
                this.markControl(true);
            }

            // Selection toggling: an unmarked control becomes marked, replacing the selection
            // unless Shift is held, and a marked control is unmarked when Shift is held. After a
            // right click the control is already marked here, so Shift plus right click leaves it
            // unmarked.
            if (!this.isMarked())
            {
                if (!elem.shiftEnable)
                {
                    elem.demarkAllControls();
                }
                this.markControl(true);
            }
            else if (this.isMarked() && elem.shiftEnable)
            {
                this.demarkControl(true);
            }
            // Runs after the selection has been updated.
            elem.scaleFrameHandler(this);
        }

        private void Colorpicker_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a drag begun by a left-button press is ended; a mouse-up after a right click
            // does nothing.
            if (this.moveEnable)
            {
                this.moveEnable = false;
                elem.acceptPositionHandler();
            }
        }

        private void Colorpicker_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.moveEnable)
            {
                // Offset of the pointer from the press point. For example, pressed at (5,5) and
                // now at (12,3) gives (7,-2).
                int xT = e.X - this.xStart;
                int yT = e.Y - this.yStart;               
                elem.controlMouseMove(xT, yT);
            }
        }

        private void Colorpicker_KeyDown(object sender, KeyEventArgs e)
        {
            elem.keyDownHandler(this, e);            
        }

        private void Colorpicker_KeyUp(object sender, KeyEventArgs e)
        {
            elem.keyUpHandler(this, e);        
        }

        public void openSettingsMenu(XMLUtil ddf, MultiLanguageHelper language, SettingsSaveHelper save, bool clear)
        {
            // Does nothing while Shift is held. With clear set, the selection becomes this control
            // alone, and then the dialog is shown non-modally with the XML node to edit.
            if (!elem.shiftEnable)
            {
                if (clear)
                {
                    elem.demarkAllControls();
                    this.markControl(true);
                }
                Eigen_Colorpicker dlg = new Eigen_Colorpicker(this.ControlNode, ddf, language);             
                language.TranslateAllControlls(dlg,dlg.toolTip1);
                dlg.Show();
            }
        }

        public void moveControlX(int newX)
        {            
            // Raster snapping: with Alt not held and the control off the grid, a move lands on the
            // next grid line in that direction instead of moving by newX. For example, with raster
            // 10 and Left 23 the overhang is 3, so a positive move gives 30 and a negative one 20.
            // On the grid, or with Alt held, Left moves by newX. Raster must be non-zero because
            // it is the modulus.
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
            // Keeps the scale rectangle on the control after every move.
            this.rect.getRectanglePosition();           
        }

        public void moveControlY(int newY)
        {
            // Same snapping as moveControlX, applied to Top.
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
            // Focus makes this control receive the key events that are forwarded to elem.
            this.Focus();
        }

        public void demarkControl(bool selfErase)
        {
            // Unmarking always sets the Info colour, whatever colour the control had before.
            this.BackColor = SystemColors.Info;
            // The entry is removed only when selfErase is set and this control is stored under its
            // own key.
            if (elem.markedControls.ContainsKey(myKey) && elem.markedControls.ContainsValue(this) && selfErase)
            {                
                elem.markedControls.Remove(myKey);                
            }
            this.rect.removeRectangle();
        }

        public bool isMarked()
        {
            // Searched by value, so this holds whichever key the control was added under.
            return elem.markedControls.ContainsValue(this);
        }

        public XmlNode getXmlNode()
        {
            return this.ControlNode;
        }

        public bool getPositionChanged()
        {
            // True when Top or Left differs from the values recorded at the last left-button
            // press.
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
            //not in use
        }
    }
}
