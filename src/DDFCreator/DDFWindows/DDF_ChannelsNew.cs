/*
 * Edits a device definition's channel list. On load, each function element under the channels node
 * becomes a list row at the index given by its channel attribute. Each column is filled from the
 * attribute named by that column's header text. The user adds and deletes rows. On OK the rows are
 * validated, every function element is removed, and one new function element per row is written
 * back in list order; the definition is then flagged as changed. Because header texts double as
 * attribute names, renaming a column changes which XML attribute it reads and writes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using DDFCreator.Utils;
using DDFCreator.HelpClass;

namespace DDFCreator.DDFWindows
{
	///	<summary>
	///	Summary description for DDF_Channels.
	///	</summary>
	public class DDF_ChannelsNew : System.Windows.Forms.Form
	{
		private DDFCreator.HelpClass.MultiColumnListView dmxChannelView;
		private System.Windows.Forms.ColumnHeader columnChannel;
		private System.Windows.Forms.ColumnHeader columnMinvalue;
		private System.Windows.Forms.ColumnHeader columnMaxvalue;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnFade;
		private System.Windows.Forms.ColumnHeader columnType;
		private System.Windows.Forms.ColumnHeader columnAction;
		private System.ComponentModel.IContainer components;
		private DDFCreator.Utils.XMLUtil ddf;
		/// <summary>
		/// The channels element: the Load handler reads it and the OK handler rewrites its function
		/// children in place.
		/// </summary>
		private System.Xml.XmlNode node;
		private DDFCreator.Utils.MultiLanguageHelper language;
		private System.Windows.Forms.Button buttonAbbrechen;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonDelete;
		public System.Windows.Forms.ToolTip toolTip1;

		public DDF_ChannelsNew(XMLUtil newDDF, MultiLanguageHelper newLanguage)
		{
			this.ddf = newDDF;
			this.node = ddf.getNode("channels");
			this.language = newLanguage;

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must follow InitializeComponent, which sets AutoAdd to true; setting it here
			// overrides the designer value.
			dmxChannelView.AutoAdd = false;
			
		}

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
			this.components = new System.ComponentModel.Container();
			this.buttonAbbrechen = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonNew = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.dmxChannelView = new DDFCreator.HelpClass.MultiColumnListView();
			this.columnChannel = new System.Windows.Forms.ColumnHeader();
			this.columnMinvalue = new System.Windows.Forms.ColumnHeader();
			this.columnMaxvalue = new System.Windows.Forms.ColumnHeader();
			this.columnName = new System.Windows.Forms.ColumnHeader();
			this.columnFade = new System.Windows.Forms.ColumnHeader();
			this.columnType = new System.Windows.Forms.ColumnHeader();
			this.columnAction = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// buttonAbbrechen
			// 
			this.buttonAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAbbrechen.Location = new System.Drawing.Point(240, 389);
			this.buttonAbbrechen.Name = "buttonAbbrechen";
			this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
			this.buttonAbbrechen.TabIndex = 12;
			this.buttonAbbrechen.Text = "controlCancel";
			this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.buttonOK.Location = new System.Drawing.Point(80, 389);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(120, 32);
			this.buttonOK.TabIndex = 11;
			this.buttonOK.Text = "controlOK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonNew
			// 
			this.buttonNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonNew.Location = new System.Drawing.Point(556, 38);
			this.buttonNew.Name = "buttonNew";
			this.buttonNew.Size = new System.Drawing.Size(80, 32);
			this.buttonNew.TabIndex = 13;
			this.buttonNew.Text = "controlNew";
			this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonDelete.Location = new System.Drawing.Point(556, 78);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(80, 32);
			this.buttonDelete.TabIndex = 14;
			this.buttonDelete.Text = "controlDelete";
			this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
			// 
			// dmxChannelView
			// 
			this.dmxChannelView.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.dmxChannelView.AutoAdd = true;
			this.dmxChannelView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							  this.columnChannel,
																							  this.columnMinvalue,
																							  this.columnMaxvalue,
																							  this.columnName,
																							  this.columnFade,
																							  this.columnType,
																							  this.columnAction});
			this.dmxChannelView.FullRowSelect = true;
			this.dmxChannelView.GridLines = true;
			this.dmxChannelView.LabelWrap = false;
			this.dmxChannelView.Location = new System.Drawing.Point(12, 15);
			this.dmxChannelView.MultiSelect = false;
			this.dmxChannelView.Name = "dmxChannelView";
			this.dmxChannelView.Scrollable = false;
			this.dmxChannelView.Size = new System.Drawing.Size(534, 364);
			this.dmxChannelView.TabIndex = 15;
			this.dmxChannelView.UseCompatibleStateImageBehavior = false;
			this.dmxChannelView.View = System.Windows.Forms.View.Details;
			// 
			// columnChannel
			// 
			this.columnChannel.Text = "channel";
			// 
			// columnMinvalue
			// 
			this.columnMinvalue.Text = "minvalue";
			// 
			// columnMaxvalue
			// 
			this.columnMaxvalue.Text = "maxvalue";
			// 
			// columnName
			// 
			this.columnName.Text = "name";
			// 
			// columnFade
			// 
			this.columnFade.Text = "fade";
			// 
			// columnType
			// 
			this.columnType.Text = "type";
			// 
			// columnAction
			// 
			this.columnAction.Text = "action";
			// 
			// DDF_ChannelsNew
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(646, 431);
			this.Controls.Add(this.dmxChannelView);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.buttonNew);
			this.Controls.Add(this.buttonAbbrechen);
			this.Controls.Add(this.buttonOK);
			this.Name = "DDF_ChannelsNew";
			this.Text = "menuChannels";
			this.Load += new System.EventHandler(this.DDF_Channels_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void DDF_Channels_Load(object sender, System.EventArgs e)
		{
			ListViewItem li;

			foreach (XmlNode nodeLoop in node.ChildNodes)
			{
				if ((nodeLoop.NodeType == XmlNodeType.Element) && (nodeLoop.Name.Equals("function")))
				{
					// A function whose channel attribute is absent or not a number throws inside
					// this block and is skipped without adding a row.
					try
					{
						//Konverteiere die Channel auf bessere Werte
						int i = Convert.ToInt32(nodeLoop.Attributes["channel"].InnerText);
						// Rows are indexed by channel number, so missing rows are padded with
						// empty items. For example, a first function with channel 3 creates rows 0
						// to 3, fills row 3 and leaves rows 0 to 2 blank until other functions
						// fill them.
						while (i >= dmxChannelView.Items.Count)
						{
							dmxChannelView.Items.Add(new ListViewItem());
						}

						li = dmxChannelView.Items[i];

						foreach(ColumnHeader ch in dmxChannelView.Columns)
						{
							// Subitems are padded so that ch.Index exists; subitem 0 is the row's
							// own text, which holds the channel column.
							if (nodeLoop.Attributes[ch.Text] != null)
							{
								while (ch.Index >= li.SubItems.Count)
								{
									li.SubItems.Add(new ListViewItem.ListViewSubItem());
								}
								li.SubItems[ch.Index].Text = nodeLoop.Attributes[ch.Text].InnerText;
							}
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}

		/// <summary>
		/// Closes without writing, so the XML stays untouched and isChanged is not set.
		/// </summary>
		private void buttonAbbrechen_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			// A new row gets the current row count as its channel (with 3 rows, channel "3") and
			// the full 0 to 255 value range; name, fade, type and action stay empty.
			String[] subItems = new String[3];
			subItems[0] = dmxChannelView.Items.Count.ToString();
			subItems[1] = "0";
			subItems[2] = "255";
		
			dmxChannelView.Items.Add(new ListViewItem(subItems));				
		}

		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			// Deletes only when exactly one row is selected; the remaining rows keep their channel
			// text, so any gap left behind is caught by the numbering check on OK.
			if (dmxChannelView.SelectedIndices.Count == 1)
			{
				dmxChannelView.Items.RemoveAt(dmxChannelView.SelectedIndices[0]);
			}
		}

		/// <summary>
		/// Returns false after a translated warning, selecting the offending row where there is
		/// one. Checks run in order: per-row fields, then duplicate channels, then numbering from 0
		/// with no gaps.
		/// </summary>
		private bool checkChannelList()
		{
			ListViewItem li;
			int i;
			ListViewItem.ListViewSubItem itBac;

			//Prüfe ob alle Felder eingetragen sind
			foreach (Object row in dmxChannelView.Items)
			{
				li = (ListViewItem) row;
				// Pads rows to six subitems so indexes 0 to 5 can be read; the action column is
				// not padded and may stay absent.
				while (li.SubItems.Count < 6)
				{
					//Lege Defaultwerte fest
					li.SubItems.Add(new ListViewItem.ListViewSubItem());
				}
				for(i=0; i<li.SubItems.Count; i++)
				{
					itBac = li.SubItems[i];

					//channel, minvalue, maxvalue, name, fade
					if ((i<=4) && (itBac.Text.Equals("")))
					{
						MessageBox.Show(this.language.GetTranslation("messageBoxUnfilledFields"),
							this.language.GetTranslation("wordError"), MessageBoxButtons.OK,  MessageBoxIcon.Warning);
						dmxChannelView.Select();
						li.Selected = true;
						return false;
					}
					
					//channel, minvalue, maxvalue
					if (i<=2)
					{
						try
						{
							// Channel, min and max must be base-10 integers in 0 to 255. This has
							// to pass first, because getMaxChannel and the numbering loop convert
							// the channel text with no catch, and the 255 bound also caps the
							// array size.
							int tmp = Convert.ToInt32(itBac.Text, 10);
							if (tmp < 0)
							{
								MessageBox.Show(this.language.GetTranslation("messageBoxInputSmallerThan0"),
									this.language.GetTranslation("wordError"), MessageBoxButtons.OK,  MessageBoxIcon.Warning);
								dmxChannelView.Select();
								li.Selected = true;
								return false;
							}
							if (tmp > 255)
							{
								MessageBox.Show(this.language.GetTranslation("messageBoxInputGreaterThan255"),
									this.language.GetTranslation("wordError"), MessageBoxButtons.OK,  MessageBoxIcon.Warning);
								dmxChannelView.Select();
								li.Selected = true;
								return false;
							}
						}
						catch
						{
							MessageBox.Show(this.language.GetTranslation("messageBoxCorrectNumbers"),
								this.language.GetTranslation("wordError"), MessageBoxButtons.OK,  MessageBoxIcon.Warning);
							dmxChannelView.Select();
							li.Selected = true;
							return false;
						}
					}
					//Prüfe Fade
					else if ((i==4) && 
						(!(itBac.Text.ToLower().Equals("yes")) && (!(itBac.Text.ToLower().Equals("no")))))
					{
						// Fade must be yes or no in any letter case; name only needs to be
						// non-empty, and type may be empty.
						MessageBox.Show(this.language.GetTranslation("messageBoxFadeYesOrNo"),
							this.language.GetTranslation("wordError"), MessageBoxButtons.OK,  MessageBoxIcon.Warning);
						dmxChannelView.Select();
						li.Selected = true;
						return false;
					}
				}
			}
			
			//Prüfe ob auf 2 Channeln zugleich geschrieben wird
			int tmpInt = findDoubleChannel();
			if (tmpInt != -1)
			{
				MessageBox.Show(this.language.GetTranslation("messageBoxDoubleChannel"),
					this.language.GetTranslation("wordError"), MessageBoxButtons.OK,  MessageBoxIcon.Warning);
				dmxChannelView.Select();
				dmxChannelView.Items[tmpInt].Selected = true;
				return false;
			}
			
			//Prüfe ob die Channeln von 0 - x durchnummeriert sind
			string[] list = new String[getMaxChannel()+1];
			// Marks each channel in an array sized highest channel + 1, so any unmarked slot is a
			// gap. Channels 0, 1 and 3 give length 4 with slot 2 empty, and the message ends in
			// "2". An empty list gives a maximum of 0 and reports channel 0.
			foreach(Object da in dmxChannelView.Items)
			{
				li = (ListViewItem) da;
				itBac = li.SubItems[0];
				int x = Convert.ToInt32(itBac.Text);
				list[x] = x.ToString();
			}
			
			string wrongChannel = this.language.GetTranslation("messageBoxWrongChannelEnumeration")+" ";
			bool gotFalse = false;
			for(i=0; i<list.Length; i++)
			{
				if (list[i] == null)
				{
					gotFalse = true;
					wrongChannel = wrongChannel + i.ToString() + ", ";
				}
			}
			
			if (gotFalse)
			{
				// Drops the trailing ", " after the last listed gap.
				wrongChannel = wrongChannel.Substring(0, wrongChannel.Length-2);
				MessageBox.Show(wrongChannel, this.language.GetTranslation("wordError"), MessageBoxButtons.OK,  MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}
		
		private int findDoubleChannel()
		{
			// Compares channel texts as strings and returns the later index of the first matching
			// pair found, or -1 when all differ.
			for (int i = 0; i < dmxChannelView.Items.Count-1; i++)
			{
				for (int j = i+1; j < dmxChannelView.Items.Count; j++)
				{
					if (dmxChannelView.Items[i].Text.Equals(dmxChannelView.Items[j].Text))
					{
						return j;
					}
				}
			}
			return -1;
		}

		private int getMaxChannel()
		{
			// Starts at 0, so an empty list and a list holding only channel 0 both return 0.
			int highestNumber = 0;
			foreach (ListViewItem li in dmxChannelView.Items)
			{
				int th = Convert.ToInt32(li.Text);
				if (th > highestNumber)
				{
					highestNumber = th;
				}
			}

			return highestNumber;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			//Prüfe Werte
			if (!checkChannelList())
				return;
		
			//Lösche alle function aus channels
			for (int i=0; i<node.ChildNodes.Count; i++)
			{
				XmlNode nodeLoop = node.ChildNodes[i];
				if ((nodeLoop.NodeType == XmlNodeType.Element) && (nodeLoop.Name.Equals("function")))
				{
					node.RemoveChild(nodeLoop);
					// Removing a child shifts later children down, so the index steps back to
					// avoid skipping the next one.
					i--;
				}
			}

			//Schreibe neuen Knoten
			for (int i=0; i<dmxChannelView.Items.Count; i++)
			{
				ListViewItem li = dmxChannelView.Items[i];
				XmlNode functionNode = ddf.getNewNode("function");

				foreach(ColumnHeader ch in dmxChannelView.Columns)
				{
					// Columns beyond the row's subitems and empty values are left out; the Load
					// handler skips absent attributes, so such fields come back empty.
					if (ch.Index < li.SubItems.Count)
					{
						XmlAttribute tmpAttribut = ddf.getNewAttribute(ch.Text);
						tmpAttribut.InnerText = li.SubItems[ch.Index].Text;
						if (!tmpAttribut.InnerText.Equals(""))
						{
							functionNode.Attributes.Append(tmpAttribut);
						}
					}
				}

				node.AppendChild(functionNode);
			}

			// Runs only after the channels element has been rebuilt from the validated rows.
			ddf.checkAvailableChannels();

			ddf.isChanged = true;
			this.Close();
		}
	}
}
