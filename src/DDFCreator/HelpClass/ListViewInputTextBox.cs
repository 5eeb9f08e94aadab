/*
 * Edits one ListView cell. On focus it copies the text of the assigned item or subitem, and on
 * losing focus or on Return it writes the text back and hides itself.
 */
using System;
using System.Windows.Forms;

namespace DDFCreator.HelpClass
{
	class ListViewInputTextBox : TextBox
	{
		private ListViewItem oItem;
		private ListViewItem.ListViewSubItem oSubItem;
		public ListViewInputTextBox()
		{
			this.GotFocus += new EventHandler(ListViewInputTextBox_GotFocus);
			this.LostFocus += new EventHandler(ListViewInputTextBox_LostFocus);
			this.KeyDown += new KeyEventHandler(ListViewInputTextBox_KeyDown);
		}

		void ListViewInputTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Return)
			{
				ListViewInputTextBox_LostFocus(sender, e);
			}
		}

		void ListViewInputTextBox_GotFocus(object sender, EventArgs e)
		{
			// Item takes precedence over Subitem, so clear must run before a new target is
			// assigned.
			if (oItem != null)
			{
				this.Text = oItem.Text;
			}
			else if (oSubItem != null)
			{
				this.Text = oSubItem.Text;
			}
		}


		void ListViewInputTextBox_LostFocus(object sender, EventArgs e)
		{
			if (oItem != null)
			{
				oItem.Text = this.Text;
			}
			else if (oSubItem != null)
			{
				oSubItem.Text = this.Text;
			}
			// The box hides even when no target was assigned.
			this.Visible = false;
		}

		public void clear()
		{
			this.oItem = null;
			this.oSubItem = null;
		}

		public ListViewItem Item
		{
			set { oItem = value; }
		}

		public ListViewItem.ListViewSubItem Subitem
		{
			set { oSubItem = value; }
		}


	}
	
}
