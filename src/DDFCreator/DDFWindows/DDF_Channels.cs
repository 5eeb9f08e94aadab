/*
 * Edits the "channels" node of a DDF document as a table with one row per channel number. On load,
 * each "function" or "virtual" element is copied into the row at its channel number, and each
 * attribute goes into the column whose header text matches the attribute name. The user can add
 * and delete rows and choose a virtual row's member channels in a dialog; the selection handler
 * colors the virtual button to match the selected row. OK validates every row with
 * checkChannelList, then replaces the function and virtual elements with elements rebuilt from the
 * rows and marks the document as changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using DDFCreator.Utils;
using DDFCreator.OtherWindows;
using DDFCreator.HelpClass;

namespace DDFCreator.DDFWindows
{
	public class DDF_Channels : System.Windows.Forms.Form
	{
		/// <summary>
		/// Document wrapper: it supplies the channels node in the constructor and creates the new
		/// nodes and attributes that OK writes.
		/// </summary>
		XMLUtil ddf;
		/// <summary>
		/// The "channels" node: Load reads its children and OK rewrites them.
		/// </summary>
		XmlNode node;
		MultiLanguageHelper language;
		private System.Windows.Forms.Button buttonAbbrechen;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonNew;
		private System.Windows.Forms.Button buttonDelete;
		private System.Windows.Forms.Button buttonVirtual;
		public System.Windows.Forms.ToolTip toolTip1;
		private DDFCreator.HelpClass.MultiColumnListView dmxChannelView;
		private System.Windows.Forms.ColumnHeader columnChannel;
		private System.Windows.Forms.ColumnHeader columnMinvalue;
		private System.Windows.Forms.ColumnHeader columnMaxvalue;
		private System.Windows.Forms.ColumnHeader columnName;
		private System.Windows.Forms.ColumnHeader columnFade;
		private System.Windows.Forms.ColumnHeader columnType;
		private System.Windows.Forms.ColumnHeader columnAction;
		private System.Windows.Forms.ColumnHeader columnVirtual;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Allowed values for the type column, matched case-sensitively by inArray;
		/// checkChannelList also accepts an empty type.
		/// </summary>
		private string[] validtypes = new string[]{"dimmer", "r", "g", "b", "w", "a", "c", "m", "y", "pan", "tilt", "panfine", "tiltfine", "color", "gobo"};

		public DDF_Channels(XMLUtil newDDF, MultiLanguageHelper newLanguage)
		{
			ddf = newDDF;
			node = ddf.getNode("channels");
			language = newLanguage;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Overrides the AutoAdd = true set in InitializeComponent.
			dmxChannelView.AutoAdd = false;
			// Index 0 is the channel column and index 7 the virtual column, following the order of
			// Columns.AddRange.
			dmxChannelView.lockColumn(0);
			dmxChannelView.lockColumn(7);

			dmxChannelView.SelectedIndexChanged +=new EventHandler(dmxChannelView_SelectedIndexChanged);
			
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
            this.buttonVirtual = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.dmxChannelView = new DDFCreator.HelpClass.MultiColumnListView();
            this.columnChannel = new System.Windows.Forms.ColumnHeader();
            this.columnMinvalue = new System.Windows.Forms.ColumnHeader();
            this.columnMaxvalue = new System.Windows.Forms.ColumnHeader();
            this.columnName = new System.Windows.Forms.ColumnHeader();
            this.columnFade = new System.Windows.Forms.ColumnHeader();
            this.columnType = new System.Windows.Forms.ColumnHeader();
            this.columnAction = new System.Windows.Forms.ColumnHeader();
            this.columnVirtual = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonAbbrechen.Location = new System.Drawing.Point(253, 378);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
            this.buttonAbbrechen.TabIndex = 12;
            this.buttonAbbrechen.Text = "controlCancel";
            this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonOK.Location = new System.Drawing.Point(74, 378);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(120, 32);
            this.buttonOK.TabIndex = 11;
            this.buttonOK.Text = "controlOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonNew
            // 
            this.buttonNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonNew.Location = new System.Drawing.Point(554, 38);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(80, 32);
            this.buttonNew.TabIndex = 13;
            this.buttonNew.Text = "controlNew";
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDelete.Location = new System.Drawing.Point(554, 142);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(80, 32);
            this.buttonDelete.TabIndex = 14;
            this.buttonDelete.Text = "controlDelete";
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonVirtual
            // 
            this.buttonVirtual.Location = new System.Drawing.Point(554, 76);
            this.buttonVirtual.Name = "buttonVirtual";
            this.buttonVirtual.Size = new System.Drawing.Size(80, 32);
            this.buttonVirtual.TabIndex = 16;
            this.buttonVirtual.Text = "controlVirtual";
            this.buttonVirtual.UseVisualStyleBackColor = true;
            this.buttonVirtual.Click += new System.EventHandler(this.buttonVirtual_Click);
            // 
            // dmxChannelView
            // 
            this.dmxChannelView.AutoAdd = true;
            this.dmxChannelView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnChannel,
            this.columnMinvalue,
            this.columnMaxvalue,
            this.columnName,
            this.columnFade,
            this.columnType,
            this.columnAction,
            this.columnVirtual});
            this.dmxChannelView.FullRowSelect = true;
            this.dmxChannelView.GridLines = true;
            this.dmxChannelView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.dmxChannelView.LabelWrap = false;
            this.dmxChannelView.Location = new System.Drawing.Point(12, 15);
            this.dmxChannelView.MultiSelect = false;
            this.dmxChannelView.Name = "dmxChannelView";
            this.dmxChannelView.Size = new System.Drawing.Size(530, 350);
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
            // columnVirtual
            // 
            this.columnVirtual.Text = "virtual";
            this.columnVirtual.Width = 102;
            // 
            // DDF_Channels
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(644, 422);
            this.Controls.Add(this.buttonVirtual);
            this.Controls.Add(this.dmxChannelView);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.buttonAbbrechen);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "DDF_Channels";
            this.Text = "menuChannels";
            this.Load += new System.EventHandler(this.DDF_Channels_Load);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Places rows by the channel attribute rather than by document order, so headers must keep
		/// the exact XML attribute names or values will not load or save. For example, elements
		/// with channels 0 and 3 give four rows, and rows 1 and 2 stay blank.
		/// </summary>
		private void DDF_Channels_Load(object sender, System.EventArgs e)
		{
			int itemPos;
			ListViewItem item;
			ColumnHeader header;

			foreach(XmlNode channel in node.ChildNodes)
			{
				if(channel.NodeType == XmlNodeType.Element && channel.Name.Equals("function"))
				{
					// A missing or non-numeric attribute throws here; the error is logged and the
					// rest of that element is skipped, but rows added so far stay.
					try
					{
						itemPos = Convert.ToInt32(channel.Attributes["channel"].InnerText);
						// Appends empty rows until the index exists, so gaps in the numbering show
						// up as blank rows.
						while(itemPos >= dmxChannelView.Items.Count)
						{
							dmxChannelView.Items.Add(new ListViewItem());
						}
						item = dmxChannelView.Items[itemPos];
						foreach(object o in dmxChannelView.Columns)
						{
							header = (ColumnHeader) o;

							if(channel.Attributes[header.Text] != null)
							{
								// Pads sub-items up to the column index so the matching cell can
								// be set even when earlier columns have no attribute.
								while(header.Index >= item.SubItems.Count)
								{
									item.SubItems.Add(new ListViewItem.ListViewSubItem());
								}
								item.SubItems[header.Index].Text = channel.Attributes[header.Text].InnerText;
							}
						}
					}catch(Exception ex)
					{
						Console.WriteLine("DDF_ChanneksNew, DDF_Channels_Load: " + ex.Message);
					}
				}
				// A virtual element fills the other columns the same way, but its virtual column
				// comes from its child nodes rather than from an attribute.
				if(channel.NodeType == XmlNodeType.Element && channel.Name.Equals("virtual"))
				{
					try
					{
						itemPos = Convert.ToInt32(channel.Attributes["channel"].InnerText);
						while(itemPos >= dmxChannelView.Items.Count)
						{
							dmxChannelView.Items.Add(new ListViewItem());
						}
						item = dmxChannelView.Items[itemPos];
						foreach(object o in dmxChannelView.Columns)
						{
							header = (ColumnHeader) o;
							if(channel.Attributes[header.Text] != null || header.Text == "virtual")
							{
								while(header.Index >= item.SubItems.Count)
								{
									item.SubItems.Add(new ListViewItem.ListViewSubItem());
								}
								if(header.Text == "virtual")
								{
									string text = "";
									// Joins each child's channel attribute with commas; for
									// example, children with channels 1 and 2 give "1,2,", and the
									// trim below turns that into "1,2".
									foreach(XmlNode virtualChannel in channel.ChildNodes)
									{
										text += virtualChannel.Attributes["channel"].InnerText + ",";
									}
									text = text.Trim(new char[]{',',' '});
									item.SubItems[header.Index].Text = text;
								}else
									item.SubItems[header.Index].Text = channel.Attributes[header.Text].InnerText;
							}
						}
					}catch(Exception ex)
					{
						Console.WriteLine("DDF_ChanneksNew, DDF_Channels_Load: " + ex.Message);
					}
				}
			}
		}

		private void buttonAbbrechen_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// New rows take the current row count as their channel number, so rows added at the end
		/// keep the numbering continuous. The name starts empty and must be filled in before OK
		/// passes validation.
		/// </summary>
		private void buttonNew_Click(object sender, System.EventArgs e)
		{
			string[] item;
			item = new string[5];
			item[0] = dmxChannelView.Items.Count.ToString();
			item[1] = "0";
			item[2] = "255";
			item[3] = "";
			item[4] = "yes";
			dmxChannelView.Items.Add(new ListViewItem(item));
		}

		/// <summary>
		/// Deleting a row in the middle leaves a gap in the channel numbers, which checkChannelList
		/// reports on OK.
		/// </summary>
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			if(dmxChannelView.SelectedIndices.Count == 1)
			{
				dmxChannelView.Items.RemoveAt(dmxChannelView.SelectedIndices[0]);
			}else
			{
				MessageBox.Show(language.GetTranslation("messageBoxChooseItem"), language.GetTranslation("messageBoxInformation"),MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Offers as candidates the other rows whose channel number is not empty and is at most the
		/// selected row's index, and which are not virtual themselves. The selected row's current
		/// members are pre-checked in the dialog.
		/// </summary>
		private void buttonVirtual_Click(object sender, System.EventArgs e)
		{
			if(dmxChannelView.SelectedItems.Count == 1)
			{
				VirtualDialog dialog = new VirtualDialog(language);
				language.TranslateAllControlls(dialog);
				int count = dmxChannelView.Items.Count;
				int selected = dmxChannelView.SelectedIndices[0];
				bool hasvirtual = false;
				for(int i = 0;i < count; i++)
				{
					hasvirtual = false;
					// A row with text in column 7 is virtual and cannot be a member of another
					// virtual channel.
					if(dmxChannelView.Items[i].SubItems.Count >= 8)
					{
						if(dmxChannelView.Items[i].SubItems[7].Text != "")
							hasvirtual = true;
					}
					// also the channels behind the selected channel can't add
					// leere Zeilen (Lücken der Nummerierung) sind keine Kanäle
					if(i != selected && dmxChannelView.Items[i].SubItems[0].Text != "" && selected >= Convert.ToInt32(dmxChannelView.Items[i].SubItems[0].Text) && !hasvirtual)
					{
						if(dmxChannelView.Items[i].SubItems.Count >= 4)
						{
							if((dmxChannelView.Items[i].SubItems[3].Text) != "")
							{
								dialog.addItem(dmxChannelView.Items[i].SubItems[0].Text, dmxChannelView.Items[i].SubItems[3].Text);
							}else
								dialog.addItem(dmxChannelView.Items[i].SubItems[0].Text, "-- no name --");
						}else
							dialog.addItem(dmxChannelView.Items[i].SubItems[0].Text, "-- no name --");
					}
					if(dmxChannelView.Items[selected].SubItems.Count >= 8)
					{
						dialog.checked_items = dmxChannelView.Items[selected].SubItems[7].Text;
					}else
						dialog.checked_items = "";
				}
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					ListViewItem item = dmxChannelView.SelectedItems[0];
					// Pads the row to eight sub-items so that column 7 exists before it is
					// written.
					while(item.SubItems.Count < 8)
					{
						item.SubItems.Add(new ListViewItem.ListViewSubItem());
					}
					// A null result clears the row's virtual list, so OK will save it as a
					// function again.
					if(dialog.checked_items != null)
					{
						item.SubItems[7].Text = dialog.checked_items;
						buttonVirtual.BackColor = Color.LightGreen;
					}
					else
					{
						item.SubItems[7].Text = "";
						buttonVirtual.BackColor = Control.DefaultBackColor;
					}
				}
			}else
			{
				MessageBox.Show(language.GetTranslation("messageBoxChooseItem"), language.GetTranslation("messageBoxInformation"),MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Pads every row to nine sub-items, then checks columns in order. Columns 0–4 must not be
		/// empty; columns 0–2 (channel, min, max) must be base-10 integers from 0 to 255; fade must
		/// be yes or no in any case; a non-empty type must be in validtypes. The first failure
		/// shows a message, selects the row and returns false. After that come the duplicate check
		/// and the gap check.
		/// </summary>
		private bool checkChannelList()
		{
			
			foreach(object o in dmxChannelView.Items)
			{
				ListViewItem item = (ListViewItem) o;
				while(item.SubItems.Count < 9){
					item.SubItems.Add(new ListViewItem.ListViewSubItem());
				}
				for(int subItemCounter = 0;subItemCounter < item.SubItems.Count;subItemCounter++)
				{
					ListViewItem.ListViewSubItem subitem = item.SubItems[subItemCounter];
					//$ { min, max, name, fade can't be empty
					if(subItemCounter <= 4 && subitem.Text.Equals(""))
					{
						MessageBox.Show(language.GetTranslation("messagBoxNeededFields"),language.GetTranslation("wordError") ,MessageBoxButtons.OK, MessageBoxIcon.Warning);
						dmxChannelView.Select();
						item.Selected = true;
						return false;
					}
					//} min,max two numbers between 0-255
					if(subItemCounter <= 2)
					{
						try
						{
							int num = Convert.ToInt32(subitem.Text, 10);
							if(num < 0)
							{
								MessageBox.Show(language.GetTranslation("messageBoxInputSmallerThan0"),language.GetTranslation("wordError") ,MessageBoxButtons.OK,MessageBoxIcon.Warning);
								dmxChannelView.Select();
								item.Selected = true;
								return false;
							}
							if(num > 255)
							{
								MessageBox.Show(language.GetTranslation("messageBoxInputGreaterThan255"),language.GetTranslation("wordError") ,MessageBoxButtons.OK,MessageBoxIcon.Warning);
								dmxChannelView.Select();
								item.Selected = true;
								return false;
							}
						}catch 
						{
							MessageBox.Show(language.GetTranslation("messageBoxCorrectNumbers"),language.GetTranslation("wordError") ,MessageBoxButtons.OK,MessageBoxIcon.Warning);
							dmxChannelView.Select();
							item.Selected = true;
							return false;
						}
					}else
					{
						// } { fade must be eqals yes or no
						if(subItemCounter == 4 && (!subitem.Text.ToLower().Equals("yes") && !subitem.Text.ToLower().Equals("no")))
						{
							MessageBox.Show(language.GetTranslation("messageBoxFadeYesOrNo"),language.GetTranslation("wordError") ,MessageBoxButtons.OK,MessageBoxIcon.Warning);
							dmxChannelView.Select();
							item.Selected = true;
							return false;
						}
						// } { the type muss be an element of the $validtypes
						if(subItemCounter == 5 && !subitem.Text.Equals(""))
						{
							if(!inArray(validtypes, subitem.Text))
							{
								MessageBox.Show(language.GetTranslation("messageBoxFalseType") ,language.GetTranslation("wordError") ,MessageBoxButtons.OK,MessageBoxIcon.Warning);
								dmxChannelView.Select();
								item.Selected = true;
								return false;
							}
						}
					}
				}
				
			}
			// $ doppelte Ein/Ausgänge
			int selchan;
			// Duplicates are checked before the gap check, so each channel number fills at most
			// one slot below.
			if((selchan = findDoubleChannel()) != -1)
			{
				MessageBox.Show(language.GetTranslation("messageBoxDoubleChannel"),language.GetTranslation("wordError") ,MessageBoxButtons.OK,MessageBoxIcon.Warning);
				dmxChannelView.Select();
				dmxChannelView.Items[selchan].Selected = true;
				return false;
			}
			// One slot per channel number from 0 to the maximum; for example, channels 0, 1 and 3
			// give four slots, slot 2 stays null, and the message lists "2".
			string[] allChannels = new string[getMaxChannel()+1];
			foreach(object o in dmxChannelView.Items)
			{
				ListViewItem item = (ListViewItem) o;
				int numChan =  Convert.ToInt32(item.Text);
				allChannels[numChan] = numChan.ToString();
			}
			string str = language.GetTranslation("messageBoxWrongChannelEnumeration") + " ";
			bool error = false;
			for(int i = 0;i < allChannels.Length;i++)
			{
				if(allChannels[i] == null)
				{
					error = true;
					str += i + ", ";
				}
			}
			
			if(error)
			{
				// Removes the trailing ", " after the last listed number.
				str = str.Substring(0, str.Length-2);
				MessageBox.Show(str, language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares channel numbers as text, pair by pair, and returns the index of the later row
		/// of the first duplicate found, or -1 if there is none.
		/// </summary>
		private int findDoubleChannel()
		{
			for(int i = 0; i < dmxChannelView.Items.Count-1; i++)
			{
				for(int j = i+1; j < dmxChannelView.Items.Count; j++)
				{
					if(dmxChannelView.Items[i].Text.Equals(dmxChannelView.Items[j].Text))
					{
						return j;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns 0 for an empty list; the conversion relies on checkChannelList having already
		/// checked that every channel is numeric.
		/// </summary>
		private int getMaxChannel()
		{
			int maxChannel = 0;
			int num;
			foreach(ListViewItem item in dmxChannelView.Items)
			{
				num = Convert.ToInt32(item.Text);
				if(num > maxChannel)
				{
					maxChannel = num;
				}
			}
			return maxChannel;
		}

		/// <summary>
		/// Uses exact, case-sensitive string equality.
		/// </summary>
		private bool inArray(string[] stringArray, string isIn)
		{
			foreach(string s in stringArray)
			{
				if(s.Equals(isIn))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Writes nothing unless validation passes; Cancel likewise leaves the XML untouched.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if(checkChannelList())
			{
				for(int i = 0;i < node.ChildNodes.Count; i++)
				{
					XmlNode channel = node.ChildNodes[i];
					if(channel.NodeType == XmlNodeType.Element && channel.Name.Equals("function") || channel.Name.Equals("virtual"))
					{
						node.RemoveChild(channel);
						// Steps back because RemoveChild shifts the later children down one index.
						i--;
					}
				}
				for(int i = 0;i < dmxChannelView.Items.Count; i++)
				{
					string nodeName;
					ListViewItem item = dmxChannelView.Items[i];
					nodeName = "function";
					// A row becomes a "virtual" element only when column 7 has text, and a
					// "function" element otherwise.
					if(item.SubItems.Count >= 8)
					{
						if(item.SubItems[7].Text != "")
						{
							nodeName = "virtual";
						}
					}
					XmlNode channel = ddf.getNewNode(nodeName);
					foreach(ColumnHeader header in dmxChannelView.Columns)
					{
						if(header.Index < item.SubItems.Count)
						{
							XmlAttribute attr = ddf.getNewAttribute(header.Text);
							attr.InnerText = item.SubItems[header.Index].Text;
							// Empty cells produce no attribute, and the virtual column becomes
							// child "channel" elements instead of an attribute; for example, "1,2"
							// gives two children with channels 1 and 2.
							if(!attr.InnerText.Equals(""))
							{
								if(header.Text == "virtual")
								{
									string[] vnodes = item.SubItems[header.Index].Text.Split(new char[]{','});
									foreach(String num in vnodes)
									{
										XmlNode vchannel = ddf.getNewNode("channel");
										XmlAttribute chan = ddf.getNewAttribute("channel");
										chan.InnerText = num;
										vchannel.Attributes.Append(chan);
										channel.AppendChild(vchannel);
									}
								}else
									channel.Attributes.Append(attr);
							}
						}
					}
					// Elements are appended in row order, after any other children that were not
					// removed.
					node.AppendChild(channel);
				}
				// Called only after every row has been written back to the node.
				ddf.checkAvailableChannels();
				ddf.isChanged = true;
				Close();
			}
		}

		/// <summary>
		/// Colors the virtual button green when the selected row has a non-empty virtual column,
		/// and default otherwise, including for rows with fewer than eight sub-items.
		/// </summary>
		private void dmxChannelView_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(dmxChannelView.SelectedItems.Count == 1)
			{
				ListViewItem item = dmxChannelView.SelectedItems[0];
				if(item.SubItems.Count >7)
				{
					ListViewItem.ListViewSubItem subitem = item.SubItems[7];
					if (subitem.Text.Equals ("")) {
						buttonVirtual.BackColor = Control.DefaultBackColor;
					} else {
						try {
							buttonVirtual.BackColor = Color.LightGreen;
						} catch (Exception ex) {
							Console.WriteLine ("DDF_Channels, dmxChannelView_SelectedIndexChanged: " + ex.Message);
							buttonVirtual.BackColor = Control.DefaultBackColor;
						}
					}
				}if(!(item.SubItems.Count > 7))	
					buttonVirtual.BackColor = Control.DefaultBackColor;
			}
		}


	}
}
