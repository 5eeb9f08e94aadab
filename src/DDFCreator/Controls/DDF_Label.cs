using System;
using System.Xml;
using System.Windows.Forms;

using DDFCreator.HelpClass;
using DDFCreator.Utils;
using DDFCreator.ControlWindows;


namespace DDFCreator.Controls
{
    /// <summary>
    /// Class for a simple and normal label.
    /// Possible actions: Delete, move, properties, special menus
    /// </summary>
    public class DDF_Label : Label, IDDFControl
    {	
        XmlNode ControlNode;

        ElementUtil elem;
        
        KeyClass myKey = new KeyClass();

        // Help variables for moving
        int xStart;
        int yStart;
        int cTopStart;           
        int cLeftStart;
        bool moveEnable = false;


        /// <summary>
        /// Constructs the Label.
        /// Sets the top and left value. Sets the caption as label-text. Adds label to control.
        /// Adds evenhandler for moving and others.
        /// </summary>
        /// <param name="node">XmlNode from ddf-file.</param>
        /// <param name="elem">ElementUtil class as interface for program.</param>
        public DDF_Label(XmlNode node, ElementUtil elem)
        {
            this.ControlNode = node;
            this.elem = elem;

            AutoSize = true;


            MouseDown += new System.Windows.Forms.MouseEventHandler(this.DDF_Label_MouseDown);
            MouseUp += new System.Windows.Forms.MouseEventHandler(this.DDF_Label_MouseUp);
            MouseMove += new System.Windows.Forms.MouseEventHandler(this.DDF_Label_MouseMove);
            DoubleClick += new System.EventHandler(this.elem.Mouse_DoubleClick_Control_Handler);


            this.Top = Convert.ToInt32(node.Attributes["top"].InnerText);
            this.Left = Convert.ToInt32(node.Attributes["left"].InnerText);

            KeyDown += new KeyEventHandler(this.DDF_Label_KeyDown);
            KeyUp += new KeyEventHandler(this.DDF_Label_KeyUp);
            
            // Set the text of the label
            Text = node.Attributes["caption"].InnerText;
            Height = 15;
        }


        /// <summary>
        /// Handler for mouse-click-down-event on control.
        /// If left mouse button: Save the current position and activate move.
        /// If right mouse button: Show the context menu for this control.
        /// </summary>
        private void DDF_Label_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button.Equals(MouseButtons.Left))
            {
                moveEnable = true;
                xStart = e.X;
                yStart = e.Y;
                cLeftStart = Left;
                cTopStart = Top;
            }
            else if (e.Button.Equals(MouseButtons.Right))	// Menu
            {
                this.elem.menuEnableClickOnControl(this);
                
                this.elem.demarkAllControls();
                this.markControl(true);
            }

            if (!this.isMarked())
            {
                if (!elem.shiftEnable)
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
        /// Handler if mouse-button up on control.
        /// Accepts the position only if move is enabled.
        /// </summary>
        private void DDF_Label_MouseUp(object sender, MouseEventArgs e)
        {
            if (moveEnable)
            {
                moveEnable = false;

                elem.acceptPositionHandler();
            }
        }


        /// <summary>
        /// Handler if mouse is moved over control.
        /// Sets new position to control only if move is enabled.
        /// Calculates differnet to start value and sets new top and left-value of control. 
        /// </summary>
        private void DDF_Label_MouseMove(object sender, MouseEventArgs e)
        {
            if (moveEnable)
            {
                int newX = e.X - xStart;
                int newY = e.Y - yStart;

                elem.controlMouseMove(newX, newY);
            }
        }

        private void DDF_Label_KeyDown(object sender, KeyEventArgs e)
        {
            elem.keyDownHandler(this, e);
        }

        private void DDF_Label_KeyUp(object sender, KeyEventArgs e)
        {
            elem.keyUpHandler(this, e);
        }



        /// <summary>
        /// Opens the properties menu for this control.
        /// Only if shift-mode is not enabled.
        /// </summary>
        /// <param name="clear">Will all controls be demarked?</param>
        public void openSettingsMenu(XMLUtil ddf, MultiLanguageHelper language, SettingsSaveHelper save, bool clear)
        {
            if (!elem.shiftEnable)
            {
                if (clear)
                {
                    elem.demarkAllControls();
                    this.markControl(true);
                }

                Eigen_Label el = new Eigen_Label(ControlNode, ddf, language);
                language.TranslateAllControlls(el, el.toolTip1);
                el.Show();
            }
        }

        
        /// <summary>
        /// Move the control only if the raster is equals.
        /// </summary>
        public void moveControlX(int newX)
        {
            int RasterValue = elem.ddf.save.GetSettingInt("Raster");

            if (!elem.altEnabled && Left % RasterValue != 0)
            {
                if (newX > 0)
                    Left += RasterValue - (Left % RasterValue);
                else if (newX < 0)
                    Left -= (Left % RasterValue);
            }
            else
                Left += newX;
        }

        /// <summary>
        /// Move the control only if the raster is equals.
        /// </summary>
        public void moveControlY(int newY)
        {
            int RasterValue = elem.ddf.save.GetSettingInt("Raster");

            if (!elem.altEnabled && Top % RasterValue != 0)
            {
                if (newY > 0)
                    Top += RasterValue - (Top % RasterValue);
                else if (newY < 0)
                    Top -= (Top % RasterValue);
            }
            else
                Top += newY;
        }





        /// <summary>
        /// Visible action for marking this control
        /// </summary>
        /// <param name="selfInput">Should be controll marked in the semporary mark-list?</param>
        public void markControl(bool selfInput)
        {
            if (selfInput)
            {
                elem.markedControls.Add(myKey, this);
            }

            this.BackColor = System.Drawing.SystemColors.Highlight;
            this.Focus();	// Important for jump between two markes 
        }


        /// <summary>
        /// Invisible action for demarking this control
        /// </summary>
        public void demarkControl(bool selfErase)
        {
            this.BackColor = System.Drawing.SystemColors.Info;
            if ((elem.markedControls.ContainsKey(myKey) && elem.markedControls.ContainsValue(this)) && selfErase)
            {
                elem.markedControls.Remove(myKey);
            }
        }

        /// <summary>
        /// Checks if this control is marked now. Contains control marked control-list?
        /// </summary>
        public bool isMarked()
        {
            return elem.markedControls.ContainsValue(this);
        }



        /// <summary>
        /// Returns the XML-Node are respond for this label
        /// </summary>
        public XmlNode getXmlNode()
        {
            return ControlNode;
        }

        /// <summary>
        /// Has the control a new position?
        /// </summary>
        public bool getPositionChanged()
        {
            return (Top != cTopStart || Left != cLeftStart);
        }


        /// <summary>
        /// This control has no child controls to search.
        /// </summary>
        /// <param name="searchControl">The control is looking up for.</param>
        /// <returns>Always null.</returns>
        public IDDFControl containsControl(Control searchControl)
        {
            return null;
        }

        

        /// <summary>
        /// Method for dmx-header-class
        /// </summary>
        public void removeRectangle()
        { }


        /// <summary>
        /// Method for dmx-header-class
        /// </summary>
        public void drawRectangle()
        { }

        /// <summary>
        /// Can this control be deleted from ddf?
        /// </summary>
        public bool isDeletable()
        {
            return true;
        }

        /// <summary>
        /// Has this control properties?
        /// </summary>
        public bool hasProperties()
        {
            return true;
        }


        /// <summary>
        /// How often can this control be in ddf.
        /// </summary>
        public int maxCountInDDF()
        {
            return -1;
        }


        // Update function for Control               
        public void getHelpControlSize()
        { }
    }
}
