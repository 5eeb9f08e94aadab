using System;
using System.Windows.Forms;
using System.Drawing;

using DDFCreator.ControlWindows;
using DDFCreator.HelpClass;
using DDFCreator.Utils;


namespace DDFCreator.Controls
{
    /// <summary>
    /// This class draws a rectangle around a control and sets some handles on the border and corners of this rectangle. 
    /// To raise or lower the size of rectangle use the handles. 
    /// </summary>
    public class ControlScaleRectangle
    {
        Control control;
        ElementUtil elem;

        Panel rectangle = new Panel();
        Panel[] PinArray = new Panel[8];

        int rectangleSpace = 3;	// Distance of rectangle to controls	
        int pinSize = 6;				// Height and width of the pins

        int xStart;
        int yStart;

        int cWidthOld;
        int cHeightOld;

        int xMoveStart;
        int yMoveStart;
        int cTopOld;
        int cLeftOld;

        bool moveEnable = false;


        /// <summary>
        /// Constructor of ControlScaleRectangle. It assigns the current control to the rectangle-class
        /// and initialize the looks of these classes.
        /// </summary>
        /// <param name="newControl">Current control for assignment.</param>
        /// <param name="newElem">Element-Class as the interface to the program</param>	
        public ControlScaleRectangle(Control newControl, ElementUtil newElem)
        {
            this.control = newControl;
            this.elem = newElem;

            // Initialize the pins
            for(int i = 0; i < 8; i++)
            {
                PinArray[i] = new Panel();
            }

            if(control is Line)
                this.rectangle.BackColor = SystemColors.Highlight;
            else
                this.rectangle.BackColor = SystemColors.Info;
            this.rectangle.ForeColor = Color.Black;

            this.rectangle.BorderStyle = BorderStyle.FixedSingle;
            this.rectangle.Cursor = Cursors.SizeAll;

			this.rectangle.MouseDown += new MouseEventHandler(this.rectangle_MouseDown);
			this.rectangle.MouseMove += new MouseEventHandler(this.rectangle_MouseMove);
			this.rectangle.MouseUp += new MouseEventHandler(this.rectangle_MouseUp);
			this.rectangle.DoubleClick += new EventHandler(this.rectangle_DoubleClick);

            // Initialize the color, dimension and Event-Handler of the pins
            foreach(Panel p in this.PinArray)
            {
                p.BackColor = Color.White;
                p.ForeColor = Color.Black;
                p.BorderStyle = BorderStyle.FixedSingle;
                // The Pins have the same widht and height
                p.Width = p.Height = this.pinSize;

                p.MouseUp   += new MouseEventHandler(Pins_MouseUp);
                p.MouseDown += new MouseEventHandler(Pins_MouseDown);
            }

			// Initialize the differnet cursors for each pin
            this.PinArray[0].Cursor = this.PinArray[7].Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.PinArray[1].Cursor = this.PinArray[6].Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.PinArray[2].Cursor = this.PinArray[5].Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.PinArray[3].Cursor = this.PinArray[4].Cursor = System.Windows.Forms.Cursors.SizeWE;

			// Add Event_handler for the pins
            this.PinArray[0].MouseMove  += new MouseEventHandler(Pin1_MouseMove);
            this.PinArray[1].MouseMove  += new MouseEventHandler(Pin2_MouseMove);
            this.PinArray[2].MouseMove  += new MouseEventHandler(Pin3_MouseMove);
            this.PinArray[3].MouseMove  += new MouseEventHandler(Pin4_MouseMove);
            this.PinArray[4].MouseMove  += new MouseEventHandler(Pin5_MouseMove);
            this.PinArray[5].MouseMove  += new MouseEventHandler(Pin6_MouseMove);
            this.PinArray[6].MouseMove  += new MouseEventHandler(Pin7_MouseMove);
            this.PinArray[7].MouseMove  += new MouseEventHandler(Pin8_MouseMove);
        }

		
		/// <summary>
		/// This method draws the rectangle and sets the pins at upper, lower and left and right border
		/// of the border in a specific distance.
		/// </summary>
		public void drawRectangle()
		{
            // Calculate rectangle position
            getRectanglePosition();

            for (int i = 0; i < 8; i++)
            {
                if (!(control is Dropdown) && !(control is Line))
                {
                    control.Parent.Controls.Add(this.PinArray[i]);
                }
                else if (control is Dropdown && (i == 3 || i == 4))
                {
                    control.Parent.Controls.Add(this.PinArray[i]);
                }
                else if (control is Line)
                {
                    if (((Line)control).HORIZONTAL && (i == 3 || i == 4))
                    {
                        control.Parent.Controls.Add(this.PinArray[i]);
                    }
                    else if (((Line)control).VERTICAL && (i == 1 || i == 6))
                    {
                        control.Parent.Controls.Add(this.PinArray[i]);
                    }
                }
            }

            // Add rectangle to control		
            control.Parent.Controls.Add(this.rectangle);
        }


		/// <summary>
		/// This method calculates the distance of each pin on the border of control.
		/// </summary>
		public void getRectanglePosition()
		{
            rectangle.Top = control.Top - rectangleSpace;
            rectangle.Left = control.Left - rectangleSpace;
            rectangle.Width = control.Width + rectangleSpace * 2;
            rectangle.Height = control.Height + rectangleSpace * 2;

			// Upper left pin
            this.PinArray[0].Top    = this.rectangle.Top - this.rectangleSpace;
            this.PinArray[0].Left   = this.rectangle.Left - this.rectangleSpace;
			// Upper middle pin
            this.PinArray[1].Top    = this.rectangle.Top - this.rectangleSpace;
            this.PinArray[1].Left   = this.rectangle.Left + this.rectangle.Width / 2 - this.rectangleSpace;
			// Upper right pin
            this.PinArray[2].Top    = this.rectangle.Top - this.rectangleSpace;
            this.PinArray[2].Left   = this.rectangle.Left + this.rectangle.Width - this.rectangleSpace;

			// Lower left pin
            this.PinArray[5].Top    = this.rectangle.Top + this.rectangle.Height - this.rectangleSpace;
            this.PinArray[5].Left   = this.rectangle.Left - this.rectangleSpace;
			// Lower middle pin
            this.PinArray[6].Top    = this.rectangle.Top + this.rectangle.Height - this.rectangleSpace;
            this.PinArray[6].Left   = this.rectangle.Left + this.rectangle.Width / 2 - this.rectangleSpace;
			// Lower right pin
            this.PinArray[7].Top    = this.rectangle.Top + this.rectangle.Height - this.rectangleSpace;
            this.PinArray[7].Left   = this.rectangle.Left + this.rectangle.Width - this.rectangleSpace;

			// Left middle pin
            this.PinArray[3].Top    = this.rectangle.Top + this.rectangle.Height / 2 - this.rectangleSpace;
            this.PinArray[3].Left   = this.rectangle.Left - this.rectangleSpace;
			// Right middle pin
            this.PinArray[4].Top    = this.rectangle.Top + this.rectangle.Height / 2 - this.rectangleSpace;
            this.PinArray[4].Left   = this.rectangle.Left + this.rectangle.Width - this.rectangleSpace;
        }


		/// <summary>
		/// This method removes the rectangle and the pins from the control.
		/// </summary>
		public void removeRectangle()
		{
			// Remove rectangle from control
            if(!(control is Line) || !((Line)control).isMarked())
                control.Parent.Controls.Remove(this.rectangle);

			// Remove pins from control
            foreach(Panel p in this.PinArray)
            {
                control.Parent.Controls.Remove(p);
            }
        }
        
        
        /// <summary>
        /// This method removes really the rectangle.
        /// </summary>
        public void reallyRemoveRectangle()
		{
			control.Parent.Controls.Remove(this.rectangle);
                
			foreach (Panel p in this.PinArray)
			{
				control.Parent.Controls.Remove(p);
			}
		}


		// Pins 1 to 8 for rescaling the control
		// The pins are the handles on the border control for rescaling and can be found on the corners
        // and centers of the control-border

		private void Pin1_MouseMove(object sender, MouseEventArgs e)
		{
            if (e.Button.Equals(MouseButtons.Left))
            {
                int x = e.X - this.xStart;
                int y = e.Y - this.yStart;

                if (elem.checkRaster(x))	// Is the new x-position equals to raster?
                {
                    this.control.Left += x;
                    this.control.Width -= x;
                    ((IDDFControl)control).getHelpControlSize();
                }

                if (elem.checkRaster(y))	// Is the new y-position equals to raster?
                {
                    this.control.Top += y;
                    this.control.Height -= y;
                    ((IDDFControl)control).getHelpControlSize();
                }

                this.getRectanglePosition();
            }
            else	// Save the new x- and y-position is it the first time
            {
                this.xStart = e.X;
                this.yStart = e.Y;
            }
        }

		private void Pin2_MouseMove(object sender, MouseEventArgs e)
		{
            if(e.Button.Equals(MouseButtons.Left))
            {
                int y = e.Y - this.yStart;

                if(elem.checkRaster(y)) // Is the new y-position equals to raster?
                {
                    this.control.Top += y;
                    this.control.Height -= y;
                    ((IDDFControl)control).getHelpControlSize();
                }

                this.getRectanglePosition();
            }
            else // Save the new x- and y-position is it the first time
            {
                this.xStart = e.X;
                this.yStart = e.Y;
            }
		}

		private void Pin3_MouseMove(object sender, MouseEventArgs e)
		{
            if(e.Button.Equals(MouseButtons.Left))
            {
                int x = e.X - xStart;
                int y = e.Y - yStart;

                if(elem.checkRaster(x))	// Is the new x-position equals to raster?
                {
                    this.control.Width += x;
                    ((IDDFControl)control).getHelpControlSize();
                }
                if(elem.checkRaster(y))	// Is the new y-position equals to raster?
                {
                    this.control.Top += y;
                    this.control.Height -= y;
                    ((IDDFControl)control).getHelpControlSize();
                }

                this.getRectanglePosition();
            }
            else	// Save the new x- and y-position is it the first time
            {
                this.xStart = e.X;
                this.yStart = e.Y;
            }
        }

		private void Pin4_MouseMove(object sender, MouseEventArgs e)
		{
            if(e.Button.Equals(MouseButtons.Left))
            {
                int x = e.X - xStart;

                if(elem.checkRaster(x))	// Is the new x-position equals to raster?
                {
                    this.control.Left += x;
                    this.control.Width -= x;
                    ((IDDFControl)control).getHelpControlSize();
                }

                this.getRectanglePosition();
            }
            else	// Save the new x- and y-position is it the first time
            {
                this.xStart = e.X;
                this.yStart = e.Y;
            }
        }

		private void Pin5_MouseMove(object sender, MouseEventArgs e)
		{
            if(e.Button.Equals(MouseButtons.Left))
            {
                int x = e.X - xStart;

                if(elem.checkRaster(x))	// Is the new x-position equals to raster?
                {
                    this.control.Width += x;
                    ((IDDFControl)control).getHelpControlSize();
                }

                this.getRectanglePosition();
            }
            else	// Save the new x- and y-position is it the first time
            {
                this.xStart = e.X;
                this.yStart = e.Y;
            }
        }

		private void Pin6_MouseMove(object sender, MouseEventArgs e)
		{
            if(e.Button.Equals(MouseButtons.Left))
            {
                int x = e.X - xStart;
                int y = e.Y - yStart;

                if(elem.checkRaster(x))	// Is the new x-position equals to raster?
                {
                    this.control.Left += x;
                    this.control.Width -= x;
                    ((IDDFControl)control).getHelpControlSize();
                }
                if(elem.checkRaster(y))	// Is the new y-position equals to raster?
                {
                    this.control.Height += y;
                    ((IDDFControl)control).getHelpControlSize();
                }

                this.getRectanglePosition();
            }
            else	// Save the new x- and y-position is it the first time
            {
                this.xStart = e.X;
                this.yStart = e.Y;
            }
        }

		private void Pin7_MouseMove(object sender, MouseEventArgs e)
		{
            if(e.Button.Equals(MouseButtons.Left))
            {
                int y = e.Y - yStart;

                if(elem.checkRaster(y))	// Is the new y-position equals to raster?
                {
                    this.control.Height += y;
                    ((IDDFControl)control).getHelpControlSize();
                }

                this.getRectanglePosition();
            }
            else	// Save the new x- and y-position is it the first time
            {
                this.xStart = e.X;
                this.yStart = e.Y;
            }
        }

		private void Pin8_MouseMove(object sender, MouseEventArgs e)
		{
			if(e.Button.Equals(MouseButtons.Left))
			{
				int x = e.X - this.xStart;
				int y = e.Y - this.yStart;

				if(elem.checkRaster(x))	// Is the new x-position equals to raster?
				{
					this.control.Width += x;
                    ((IDDFControl)control).getHelpControlSize();
                }

				if(elem.checkRaster(y))// Is the new y-position equals to raster?
				{
					this.control.Height += y;
                    ((IDDFControl)control).getHelpControlSize();
                }

				this.getRectanglePosition();
			}
			else // Save the new x- and y-position is it the first time
			{
				this.xStart = e.X;
				this.yStart = e.Y;
			}
		}



        /// <summary>
        /// This method is used for acceptance of the pin-move. 
        /// Updates the metadata in backup
        /// </summary>
        private void Pins_MouseUp(object sender, MouseEventArgs e)
        {
            elem.ddf.backupRecord(true);

            if (control.Width != this.cWidthOld || control.Height != this.cHeightOld)
            {
                elem.ddf.acceptScale((IDDFControl)control);
            }
            if (control.Top != this.cTopOld || control.Left != this.cLeftOld)
            {
                elem.ddf.acceptPosition((IDDFControl)control);
            }
            
            elem.ddf.backupRecord(false);
        }
        

        /// <summary>
        /// This method is used for saving the old size and position of control
        /// </summary>
        private void Pins_MouseDown(object sender, MouseEventArgs e)
		{
			this.cHeightOld = this.control.Height;
			this.cWidthOld = this.control.Width;
            this.cLeftOld = this.control.Left;
            this.cTopOld = this.control.Top;
        }




        /// <summary>
        /// This is the handler if a mouse clicks on rectangle.
        /// If left mouse button then move is enabled and current position is saved.
        /// If right mouse button show menu of properties and more. 
        /// </summary>
        private void rectangle_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button.Equals(MouseButtons.Left))
            {
                moveEnable = true;
                xMoveStart = e.X;
                yMoveStart = e.Y;

                // saves the position if already in marked mode
                if (control is Line)
                {
                    Line ctrl_line = (Line)control;
                    ctrl_line.savePosition();

                    if (ctrl_line.isMarked())
                    {
                        control.Parent.Controls.Remove(rectangle);
                        this.elem.scaleFrameHandler(ctrl_line);
                    }
                }
            }
            else if (e.Button.Equals(MouseButtons.Right))
            {
                elem.menuEnableClickOnControl((IDDFControl)control);
                
                this.elem.demarkAllControls();
                ((IDDFControl)control).markControl(true);
            }
        }

        private void rectangle_MouseMove(object sender, MouseEventArgs e)
        {
            if (moveEnable)
            {
                int newX = e.X - xMoveStart;
                int newY = e.Y - yMoveStart;

                elem.controlMouseMove(newX, newY);
            }
        }

        private void rectangle_MouseUp(object sender, MouseEventArgs e)
        {
            if (moveEnable)
            {
                moveEnable = false;

                elem.acceptPositionHandler();
            }
        }


        /// <summary>
        /// This handle is used if double click on rectangle.
        /// If line then use double click handler for line.
        /// </summary>
        private void rectangle_DoubleClick(object sender, EventArgs e)
        {
			if (control is Line)
			{
				((Line)control).Line_DoubleClick(sender, e);
			}
        }

    }
}
