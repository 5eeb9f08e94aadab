/*
 * Opens each DDF menu dialog and the settings from the main window against a freshly opened
 * all.xml document, edits fields, presses buttons, then checks the XML written back and the
 * messages shown. Modal dialogs and message boxes are handled by the callbacks given to UI.Modal,
 * in the order they appear, with UI.Answer closing a message box. The collected message texts are
 * compared afterwards. The vendor list and the settings file belong to the program itself, so each
 * test puts them back before it ends.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DDFCreator.HelpClass;
using DDFCreator.OtherWindows;
using Xunit;

namespace DDFCreator.Tests
{
    /// <summary>
    /// The DDF menu's dialogs and the settings, each opened from the main window for the active document.
    /// </summary>
    [Collection("Program")]
    public class DialogTests
    {
        /// <summary>
        /// Fixture shared across the Program collection; each test works on its Main window.
        /// </summary>
        private ProgramFixture program;

        public DialogTests(ProgramFixture fixture)
        {
            program = fixture;
        }

        /// <summary>
        /// Opens a new window on all.xml, whose channels, vendor and code the assertions below
        /// refer to.
        /// </summary>
        private DDFForm Open()
        {
            return program.Main.openDDF(UI.Data("all.xml"));
        }

        /// <summary>
        /// Presses a dialog button found by control name; the cast fails if that control is not a
        /// Button.
        /// </summary>
        private static void Click(Form dialog, string button)
        {
            ((Button)UI.Find(dialog, button)).PerformClick();
        }

        [Fact]
        public void InformationEditsTheDeviceInformation()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                // The vendor field shows the sample's Generic and also offers it for autocomplete.
                UI.Modal(() => UI.Click(program.Main, "menuInformation"), dialog =>
                {
                    Assert.Equal("Information", dialog.Text);
                    TextBox vendor = (TextBox)UI.Find(dialog, "textBoxVendor");
                    Assert.Equal("Generic", vendor.Text);
                    Assert.Contains("Generic", vendor.AutoCompleteCustomSource.Cast<string>());
                    UI.Find(dialog, "textBoxName").Text = "Wash";
                    UI.Find(dialog, "textBoxVersion").Text = "1.2";
                    Click(dialog, "buttonOK");
                });
                Assert.Equal("Wash", form.Ddf.getNode("name").InnerText);
                Assert.Equal("1.2", form.Ddf.getNode("version").InnerText);
                Assert.True(form.Ddf.isChanged);

                // Eine Herstellerdatei, die sich nicht lesen lässt; alle Felder geleert entfernen die Angaben
                string vendors = Path.Combine(Application.StartupPath, "vendors.xcq");
                // The vendor list is read first and rewritten in finally, so the program's file is
                // back even if an assert fails; the unclosed XML triggers a message, answered with
                // OK before the dialog callback runs.
                string kept = File.ReadAllText(vendors);
                File.WriteAllText(vendors, "<vendors>");
                try
                {
                    UI.Modal(() => UI.Click(program.Main, "menuInformation"), UI.Answer("OK"), dialog =>
                    {
                        foreach (TextBox box in dialog.Controls.OfType<TextBox>())
                            box.Text = "";
                        Click(dialog, "buttonOK");
                    });
                }
                finally
                {
                    File.WriteAllText(vendors, kept);
                }
                // Clearing every text box removes all child elements of information.
                Assert.False(form.Ddf.getNode("information").HasChildNodes);
            });
        }

        [Fact]
        public void ChannelsAreEditedCheckedAndWritten()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                // The callbacks run in order: the channel dialog, the range message, then the
                // virtual channel picker.
                var messages = UI.Modal(() => UI.Click(program.Main, "menuChannels"), dialog =>
                {
                    MultiColumnListView view = (MultiColumnListView)UI.Find(dialog, "dmxChannelView");
                    Assert.Equal("red", view.Items[1].SubItems[3].Text);
                    Click(dialog, "buttonNew");
                    // buttonNew adds row 2, named mix; setting row 0's third column to 300 makes
                    // OK refuse with the 255 message and keep the dialog open.
                    view.Items[2].SubItems[3].Text = "mix";
                    view.Items[0].SubItems[2].Text = "300";
                    Click(dialog, "buttonOK");
                    Assert.True(dialog.Visible);
                    view.Items[0].SubItems[2].Text = "255";
                    view.Items[2].Selected = true;
                    // Virtual on the new row opens a picker that lists the two existing channels;
                    // checking both makes mix a virtual channel over 0 and 1, which leaves 2
                    // available channels.
                    Click(dialog, "buttonVirtual");
                    Click(dialog, "buttonOK");
                }, UI.Answer("OK"), virtualDialog =>
                {
                    CheckedListBox channels = (CheckedListBox)UI.Find(virtualDialog, "listChannels");
                    Assert.Equal(2, channels.Items.Count);
                    channels.SetItemChecked(0, true);
                    channels.SetItemChecked(1, true);
                    Click(virtualDialog, "buttonOK");
                });
                Assert.Equal("The value must not be greater than 255.", messages.Single());
                var virtualChannel = form.Ddf.getNode("virtual");
                Assert.Equal("mix", virtualChannel.Attributes["name"].Value);
                Assert.Equal(new[] { "0", "1" }, virtualChannel.ChildNodes.Cast<System.Xml.XmlNode>().Select(c => c.Attributes["channel"].Value));
                Assert.Equal(2, form.Ddf.AvailableChannels);

                // Ohne gewählte Kanäle wird der virtuelle Kanal wieder eine Funktion
                UI.Modal(() => UI.Click(program.Main, "menuChannels"), dialog =>
                {
                    ((MultiColumnListView)UI.Find(dialog, "dmxChannelView")).Items[2].Selected = true;
                    // Unchecking both channels turns mix back into the plain third channel.
                    Click(dialog, "buttonVirtual");
                    Click(dialog, "buttonOK");
                }, virtualDialog =>
                {
                    CheckedListBox channels = (CheckedListBox)UI.Find(virtualDialog, "listChannels");
                    channels.SetItemChecked(0, false);
                    channels.SetItemChecked(1, false);
                    Click(virtualDialog, "buttonOK");
                });
                Assert.Null(form.Ddf.getNode("virtual"));
                Assert.Equal("mix", form.Ddf.getNode("channels").ChildNodes[2].Attributes["name"].Value);
            });
        }

        [Fact]
        public void ADoubleClickEditsTheClickedCellInABoxThatIsSeen()
        {
            program.Run(() =>
            {
                Open();
                UI.Modal(() => UI.Click(program.Main, "menuChannels"), dialog =>
                {
                    MultiColumnListView view = (MultiColumnListView)UI.Find(dialog, "dmxChannelView");
                    for (int i = 0; i < 3; i++)
                        Click(dialog, "buttonNew");
                    // Three new rows give five; x lands 5 pixels into the fourth column and y 2
                    // pixels above row 4's bottom, and two Downs there make a double click on that
                    // cell.
                    int x = view.Columns[0].Width + view.Columns[1].Width + view.Columns[2].Width + 5;
                    int y = view.Items[4].Bounds.Bottom - 2;
                    UI.Mouse(view, "Down", MouseButtons.Left, x, y);
                    UI.Mouse(view, "Down", MouseButtons.Left, x, y);
                    TextBox box = dialog.Controls.OfType<TextBox>().Single(t => t.GetType().Name == "ListViewInputTextBox");
                    Assert.True(box.Visible);
                    // Vor der ListView, nicht unter ihren Zeilen
                    Assert.Equal(0, dialog.Controls.GetChildIndex(box));
                    box.Text = "fifth";
                    // Return writes the text into the cell; getRow and getColumn must then match
                    // the ListView's own items.
                    UI.Key(box, Keys.Return);
                    Assert.Equal("fifth", view.Items[4].SubItems[3].Text);
                    Assert.Equal(view.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text), view.getRow(0));
                    Assert.Equal(view.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text), view.getColumn(3));
                    Click(dialog, "buttonAbbrechen");
                });
            });
        }

        [Fact]
        public void ChannelsMustBeNumberedWithoutGaps()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                var messages = UI.Modal(() => UI.Click(program.Main, "menuChannels"), dialog =>
                {
                    MultiColumnListView view = (MultiColumnListView)UI.Find(dialog, "dmxChannelView");
                    // Renumbering row 1 as 2 leaves a gap after 0, and 0 repeats row 0; OK refuses
                    // both, and Cancel keeps channel 1.
                    view.Items[1].Text = "2";
                    Click(dialog, "buttonOK");
                    view.Items[1].Text = "0";
                    Click(dialog, "buttonOK");
                    Click(dialog, "buttonAbbrechen");
                }, UI.Answer("OK"), UI.Answer("OK"));
                Assert.Equal(new[] { "The channels must be numbered from 0 without gaps. 1", "A channel number is used twice." }, messages);
                Assert.Equal("1", form.Ddf.getNode("channels").ChildNodes[1].Attributes["channel"].Value);

                // Eine Datei mit Lücke: die leere Zeile wird für einen virtuellen Kanal übergangen
                form.Ddf.getNode("channels").ChildNodes[1].Attributes["channel"].Value = "2";
                UI.Modal(() => UI.Click(program.Main, "menuChannels"), dialog =>
                {
                    ((MultiColumnListView)UI.Find(dialog, "dmxChannelView")).Items[2].Selected = true;
                    Click(dialog, "buttonVirtual");
                    Click(dialog, "buttonAbbrechen");
                }, virtualDialog =>
                {
                    Assert.Single(((CheckedListBox)UI.Find(virtualDialog, "listChannels")).Items);
                    virtualDialog.Close();
                });
            });
        }

        [Fact]
        public void CodeEditsProceduresWithTheLibraryAndRefusesEmptyOnes()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                // The callbacks run in order: the code dialog, the empty-code message, then the
                // library.
                var messages = UI.Modal(() => UI.Click(program.Main, "menuCode"), dialog =>
                {
                    ListView list = (ListView)UI.Find(dialog, "listViewProcedures");
                    RichTextBox code = (RichTextBox)UI.Find(dialog, "richTextBoxCode");
                    Click(dialog, "buttonNew");
                    list.Items[1].Selected = true;
                    // Umbenennen wie unter Mono: die Liste bekommt den Fokus zurück, bevor der neue Name steht
                    UI.Raise(list, "OnBeforeLabelEdit", new LabelEditEventArgs(1));
                    UI.Raise(list, "OnGotFocus", System.EventArgs.Empty);
                    UI.Raise(list, "OnAfterLabelEdit", new LabelEditEventArgs(1, "lib"));
                    list.Items[1].Text = "lib";
                    UI.Wait(300);
                    // A second, empty procedure makes OK show the message and leave the dialog
                    // open; that procedure is then deleted, so two remain.
                    Click(dialog, "buttonNew");
                    Click(dialog, "buttonOK");
                    Assert.True(dialog.Visible);
                    list.SelectedItems.Clear();
                    list.Items[2].Selected = true;
                    Click(dialog, "buttonDelete");

                    list.Items[1].Selected = true;
                    // With lib selected, the first entry of the code box's context menu opens the
                    // library, whose first procedure inserts set_channel(0, 0); as lib's code.
                    UI.Mouse(code, "Down", MouseButtons.Right, 1, 1);
                    code.ContextMenu.MenuItems[0].PerformClick();
                    // The init sequence is written as an attribute of the root element.
                    UI.Find(dialog, "textBoxInitsequence").Text = "start";
                    Click(dialog, "buttonOK");
                }, UI.Answer("OK"), library =>
                {
                    ((ListView)UI.Find(library, "listViewProcedures")).Items[0].Selected = true;
                    Assert.Equal("Sets channel 0 to 0.", UI.Find(library, "richTextBoxDescription").Text);
                    Click(library, "buttonOK");
                });
                Assert.Equal("The code must not be empty.", messages.Single());
                var procedures = form.Ddf.getNode("code").ChildNodes;
                Assert.Equal(2, procedures.Count);
                Assert.Equal("lib", procedures[1].Attributes["name"].Value);
                Assert.Equal("set_channel(0, 0);", procedures[1].InnerText);
                Assert.Equal("start", form.Ddf.getRootNode().Attributes["initsequence"].Value);
                Assert.True(form.Ddf.isChanged);
            });
        }

        [Fact]
        public void TheCommandDialogTakesASequenceFromTheLibrary()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                // The command settings dialog is opened directly; Clicksequenz opens the library,
                // and its first entry becomes the command's clicksequence.
                form.Controls.OfType<DDFCreator.Controls.Command>().Single().openSettingsMenu(form.Ddf, program.Main.Language, program.Main.Save, true);
                Form dialog = Application.OpenForms.OfType<DDFCreator.ControlWindows.Eigen_Command>().Single();
                UI.Modal(() => Click(dialog, "buttonClicksequenz"), library =>
                {
                    ((ListView)UI.Find(library, "listViewProcedures")).Items[0].Selected = true;
                    Click(library, "buttonOK");
                });
                Click(dialog, "buttonOK");
                Assert.Equal("set_channel(0, 255);", form.Ddf.getValue("command", "clicksequence"));
            });
        }

        [Fact]
        public void HelpTextIsWrittenAndAnEmptyTextRemovesIt()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                UI.Modal(() => UI.Click(program.Main, "menuDDFHelp"), dialog =>
                {
                    // The text goes into a help node, and an empty text removes the node instead
                    // of leaving it empty.
                    UI.Find(dialog, "richTextBoxHelp").Text = "Connect to channel 1.";
                    Click(dialog, "buttonOK");
                });
                Assert.Equal("Connect to channel 1.", form.Ddf.getNode("help").InnerText);
                Assert.True(form.Ddf.isChanged);
                UI.Modal(() => UI.Click(program.Main, "menuDDFHelp"), dialog =>
                {
                    UI.Find(dialog, "richTextBoxHelp").Text = "";
                    Click(dialog, "buttonOK");
                });
                Assert.Null(form.Ddf.getNode("help"));
            });
        }

        [Fact]
        public void LayoutSetsTheFormSizeAndTheWindowFollows()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                var messages = UI.Modal(() => UI.Click(program.Main, "menuLayout"), dialog =>
                {
                    // A width of -3 is refused; 300 is written, and the window becomes 308 wide,
                    // the same 8 pixel frame the resize test shows.
                    UI.Find(dialog, "textBoxWidth").Text = "-3";
                    Click(dialog, "buttonOK");
                    UI.Find(dialog, "textBoxWidth").Text = "300";
                    Click(dialog, "buttonOK");
                }, UI.Answer("OK"));
                Assert.Equal("The value must not be smaller than 0.", messages.Single());
                Assert.Equal("300", form.Ddf.getValue("form", "width"));
                Assert.Equal(308, form.Width);
            });
        }

        [Fact]
        public void SettingsAreCheckedAndSaved()
        {
            program.Run(() =>
            {
                // The settings are saved to settings.xcq in the program folder, which is read back
                // below.
                string settings = Path.Combine(Application.StartupPath, "settings.xcq");
                var messages = UI.Modal(() => UI.Click(program.Main, "menuSettings"), dialog =>
                {
                    Assert.Equal("Settings", dialog.Text);
                    Assert.Equal("English.xcl", ((ComboBox)UI.Find(dialog, "comboBoxLanguage")).SelectedItem);
                    // A folder that does not exist is refused; the devices path with Raster x then
                    // passes without a message and saves Raster as 1.
                    UI.Find(dialog, "imageFolderPath").Text = "nowhere";
                    Click(dialog, "buttonOK");
                    UI.Find(dialog, "imageFolderPath").Text = ".\\Images\\Devices";
                    UI.Find(dialog, "Raster").Text = "x";
                    Click(dialog, "buttonOK");
                }, UI.Answer("OK"));
                Assert.Equal("The image folder could not be found.", messages.Single());
                Assert.Equal(1, program.Main.Save.GetSettingInt("Raster"));
                Assert.Contains("<Raster>1</Raster>", File.ReadAllText(settings));
                // die gespeicherte Sprachdatei fehlt: OK behält sie
                program.Main.Save.SetSetting("usedLanguageFile", "Missing.xcl");
                UI.Modal(() => UI.Click(program.Main, "menuSettings"), dialog => Click(dialog, "buttonOK"));
                Assert.Equal("Missing.xcl", program.Main.Save.GetSetting("usedLanguageFile"));
                // Puts back English and raster 10 and saves them, so the tests that follow see the
                // usual settings again.
                program.Main.Save.SetSetting("usedLanguageFile", "English.xcl");
                program.Main.Save.SetSetting("Raster", "10");
                program.Main.Save.saveToFile();
            });
        }
    }
}
