/*
 * Shows a two-column sample list: InitializeComponent builds the list view with columns Test1 and
 * Test2, and the constructor then fills it with ten rows.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DDFCreator.HelpClass;

namespace DDFCreator.OtherWindows
{
	public class TestForm : System.Windows.Forms.Form
	{
		private DDFCreator.HelpClass.MultiColumnListView listView1;
		private System.Windows.Forms.ColumnHeader columnTest1;
		private System.Windows.Forms.ColumnHeader columnTest2;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listView1 = new DDFCreator.HelpClass.MultiColumnListView();
			this.columnTest1 = new System.Windows.Forms.ColumnHeader();
			this.columnTest2 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						this.columnTest1,
																						this.columnTest2});
			this.listView1.FullRowSelect = true;
			this.listView1.GridLines = true;
			this.listView1.LabelWrap = false;
			this.listView1.Location = new System.Drawing.Point(24, 21);
			this.listView1.MultiSelect = false;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(228, 214);
			this.listView1.TabIndex = 0;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = System.Windows.Forms.View.Details;
			// 
			// columnTest1
			// 
			this.columnTest1.Text = "Test1";
			// 
			// columnTest2
			// 
			this.columnTest2.Text = "Test2";
			// 
			// TestForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 287);
			this.Controls.Add(this.listView1);
			this.Name = "TestForm";
			this.Text = "TestForm";
			this.ResumeLayout(false);

		}
		#endregion

		private System.ComponentModel.IContainer components = null;


		public TestForm()
		{
			
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must run after InitializeComponent creates listView1. For i from 1 to 10, each row
			// gets the text "Test" + i and one subitem "Subitem" + i, so the first row reads Test1
			// / Subitem1.
			for (int i=1; i<=10; i++)
			{
				ListViewItem item = new ListViewItem("Test"+i);
				item.SubItems.Add("Subitem"+i);
				listView1.Items.Add(item);
			}
		}
	}
}
