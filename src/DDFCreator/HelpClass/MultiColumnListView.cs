/*
 * Shows rows in details view and lets the user edit a cell by double-clicking it. Two left presses
 * within the 500 ms timer window count as a double click. The clicked row and column are then
 * worked out from the mouse position, and a shared ListViewInputTextBox is laid over that cell on
 * the parent control. Rows and columns can be locked against editing, a click just below the last
 * row can add a row, and images are kept per item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Timers;
using System.Drawing;

namespace DDFCreator.HelpClass
{
	public class MultiColumnListView : ListView
	{
		private ListViewInputTextBox inputBox = new ListViewInputTextBox();
		/// <summary>
		/// Its enabled state marks that a first press came less than 500 ms ago; Elapsed resets it.
		/// </summary>
		private System.Timers.Timer dctime = new System.Timers.Timer();

		private List<int> lockedRows = new List<int>();
		private List<int> lockedColumns = new List<int>();

		private Dictionary<ListViewItem, Image> imageList = new Dictionary<ListViewItem, Image>();

		private bool autoAddRow = true;

		public MultiColumnListView()
		{
			this.View = View.Details;
			this.MultiSelect = false;
			this.FullRowSelect = true;
			this.GridLines = true;
			this.LabelEdit = false;
			this.LabelWrap = false;
			this.Scrollable = true;
			this.HeaderStyle = ColumnHeaderStyle.Nonclickable;
			this.MouseDown += new MouseEventHandler(MultiColumnListView_MouseDown);
			
			inputBox.Visible = false;
			inputBox.Width = 100;
			
			this.Controls.Add(inputBox);
			
			dctime.Interval = 500;
			dctime.Elapsed += new ElapsedEventHandler(dctime_Elapsed);
		}
		
		public bool AutoAdd
		{
			get { return autoAddRow; }
			set { autoAddRow = value; }
		}

		void dctime_Elapsed(object sender, ElapsedEventArgs e)
		{
			dctime.Enabled = false;
		}

		void MultiColumnListView_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				// A press while the timer still runs is the second of a double click; otherwise
				// the press only starts the timer.
				if (dctime.Enabled)
				{
					dctime.Enabled = false;

					inputBox.clear();
					int subItemIndex = getSubitemIndex(e.X);
					// Kopf- und Zeilenhöhe aus der obersten sichtbaren Zeile: sie sind nicht überall 18 und 14
					int rowIndex = TopItem != null ? (e.Y - TopItem.Bounds.Top) / TopItem.Bounds.Height : 0;

					// The row index is the click's offset from the top visible row divided by that
					// row's height, plus the top row's index: Bounds.Top 20, height 17, Y 60 and
					// top index 5 give 40 / 17 = 2, then row 7.
					int top = TopItem != null ? this.Items.IndexOf(this.TopItem) : 0;
					rowIndex += top;

					if (lockedColumns.Contains(subItemIndex) || lockedRows.Contains(rowIndex))
					{
						return;
					}

					ListViewItem item = null;
					if(rowIndex < Items.Count)
						item = Items[rowIndex];
					else if(rowIndex == Items.Count && AutoAdd)
					{
						// A click on the row just past the end adds an empty row only when AutoAdd
						// is on.
						Items.Add(new ListViewItem());
						item = Items[rowIndex];
					}
					else 
						return;
					// Kopf und Zeilen liegen (unter Mono) über den Kindern der ListView: das Eingabefeld liegt darüber auf dem Fenster
					inputBox.Parent = Parent;
					inputBox.BringToFront();
					
					if (subItemIndex == 0)
					{
						inputBox.Item = item;
						inputBox.Top = item.Position.Y;
						inputBox.Left = item.Position.X;
						inputBox.Width = Columns[0].Width;
						inputBox.Location = Parent.PointToClient(PointToScreen(inputBox.Location));
						inputBox.Visible = true;
						inputBox.Focus();
					}
					else if (subItemIndex > 0)
					{
						// The box's left edge is the sum of the widths of the columns before the
						// clicked one, so widths 100 and 80 put column 2 at X + 180.
						int columnWidth = 0;
						for (int i = 0; i < subItemIndex; i++)
						{
							columnWidth += this.Columns[i].Width;
						}
						inputBox.Width = this.Columns[subItemIndex].Width;
						
						// Missing subitems are added so the clicked index exists before it is
						// handed to the box.
						while (subItemIndex >= item.SubItems.Count)
						{
							item.SubItems.Add(new ListViewItem.ListViewSubItem());
						}
						
						inputBox.Subitem = item.SubItems[subItemIndex];
						inputBox.Top = item.Position.Y;
						inputBox.Left = item.Position.X + columnWidth;
						inputBox.Location = Parent.PointToClient(PointToScreen(inputBox.Location));
						inputBox.Visible = true;

						inputBox.Focus();
					}
				}
				else
				{
					dctime.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Adds column widths until X falls inside one: widths 100, 80, 60 and X 150 give 1, while
		/// X at or past 240 gives -1.
		/// </summary>
		private int getSubitemIndex(int X)
		{
			int left = 0;
			int result = -1;
			for(int i = 0; i < this.Columns.Count; i++)
			{
				ColumnHeader ch = Columns[i];
				if (left + ch.Width > X)
				{
					result = i;
					break;
				}
				left += ch.Width;

			}
			return result;
		}

		public void lockRow(int row)
		{
			if(!lockedRows.Contains(row))
				lockedRows.Add(row);
		}

		public void releaseRow(int row)
		{
			if(lockedRows.Contains(row))
				lockedRows.Remove(row);
		}

		public void lockColumn(int column)
		{
			if (!lockedColumns.Contains(column))
				lockedColumns.Add(column);
		}

		public void releaseColumn(int column)
		{
			if (lockedColumns.Contains(column))
				lockedColumns.Remove(column);
		}

		public string getValue(int rowIndex, int columnIndex)
		{
			if (rowIndex < Items.Count)
			{
				ListViewItem item = Items[rowIndex];

				if (columnIndex < item.SubItems.Count)
				{
					return item.SubItems[columnIndex].Text;
				}
			}
			return null;
		}

		public List<String> getRow(int rowIndex)
		{
			if (rowIndex < Items.Count)
			{
				ListViewItem item = Items[rowIndex];
				List<String> result = new List<string>();
				result.Add(item.Text);
				// SubItems[0] ist der Text der Zeile
				for (int j = 1; j < item.SubItems.Count; j++)
				{
					result.Add(item.SubItems[j].Text);
				}
				return result;
			}
			else
			{
				return new List<string>();
			}
		}

		public List<List<string>> getView()
		{
			List<List<string>> result = new List<List<string>>();
			for (int i = 0; i < Items.Count; i++)
			{
				result.Add(getRow(i));
			}
			return result;
		}

		public List<String> getColumn(int columnIndex)
		{
			if (columnIndex < Columns.Count)
			{
				List<string> result = new List<string>();
				for (int i = 0; i < Items.Count; i++)
				{
					ListViewItem item = Items[i];
					// Rows shorter than the column get an empty string, so the list has one entry
					// per row; a negative index adds nothing.
					if (columnIndex == 0)
					{
						result.Add(item.Text);
					}
					else if (columnIndex > 0)
					{
						if (columnIndex < item.SubItems.Count)
						{
							result.Add(item.SubItems[columnIndex].Text);
						}
						else
						{
							result.Add("");
						}
					}
				}
				return result;
			}
			else
			{
				return new List<string>();
			}
		}

		public void AddImage(int ItemIndex, Image im)
		{
			if (ItemIndex < Items.Count)
			{
				// Images are keyed by the ListViewItem object, so an image follows its item rather
				// than the index, and a new image replaces the old one.
				if (imageList.ContainsKey(Items[ItemIndex]))
				{
					imageList.Remove(Items[ItemIndex]);
				}
				imageList.Add(Items[ItemIndex], im);
			}
		}

		public Image GetImage(int ItemIndex)
		{
			if (ItemIndex < Items.Count)
			{
				if (imageList.ContainsKey(Items[ItemIndex]))
				{
					return imageList[Items[ItemIndex]];
				}
			}
			return null;
		}
		
	}
	
}
