/*
 * Drives the main window's document commands end to end on the shared program fixture, then checks
 * windows, dialogs and files. Each test body runs through program.Run on the UI thread, so menu
 * clicks and modal windows behave as in the running program, and the fixture closes any documents
 * left open afterwards. Sample files come from UI.Data, which returns a fresh temporary copy, so
 * saving never touches the shipped data. UI.Modal answers message boxes, the check window and file
 * dialogs in the order they open, and the tests count the message texts it returns.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DDFCreator.Controls;
using DDFCreator.OtherWindows;
using Xunit;

namespace DDFCreator.Tests
{
    /// <summary>
    /// The document jobs of the main window: start, New, Open with the check, Save, Save As, Close, Exit.
    /// </summary>
    [Collection("Program")]
    public class DocumentTests
    {
        /// <summary>
        /// One fixture instance is shared by every class in the "Program" collection, so all tests
        /// act on the same main window and its settings.
        /// </summary>
        private ProgramFixture program;

        public DocumentTests(ProgramFixture fixture)
        {
            program = fixture;
        }

        /// <summary>
        /// Null when no document is open; a child that is not a DDFForm makes the cast throw.
        /// </summary>
        private DDFForm Active
        {
            get { return (DDFForm)program.Main.ActiveMdiChild; }
        }

        [Fact]
        public void StartTranslatesTheMenusAndDisablesTheDocumentEntries()
        {
            program.Run(() =>
            {
                // Lets queued window messages run first, so the menus are read in their state
                // after startup.
                Application.DoEvents();
                // The expected text includes the mnemonic ampersand.
                Assert.Equal("&File", UI.Menu(program.Main, "menuFile").Text);
                Assert.False(UI.Menu(program.Main, "menuDDF").Enabled);
                Assert.False(UI.Menu(program.Main, "menuSave").Enabled);
            });
        }

        [Fact]
        public void NewOpensAnUntitledDocument()
        {
            program.Run(() =>
            {
                UI.Click(program.Main, "menuNew");
                Assert.Single(program.Main.MdiChildren);
                Assert.Equal("New DDF", Active.Text);
                Assert.False(Active.canUpload);
                Assert.Equal(208, Active.Width);
                // Once a document is open the DDF menu is enabled, the opposite of the start
                // state.
                Assert.True(UI.Menu(program.Main, "menuDDF").Enabled);
            });
        }

        [Fact]
        public void OpenDrawsEveryControlOfTheForm()
        {
            program.Run(() =>
            {
                string file = UI.Data("all.xml");
                // openDDF is called directly instead of through the Open menu, so no file dialog
                // appears; it returns the new window.
                DDFForm form = program.Main.openDDF(file);
                // The title is the file name without its folder.
                Assert.Equal(Path.GetFileName(file), form.Text);
                var controls = form.Controls.OfType<IDDFControl>().ToList();
                // Counts only the children that implement IDDFControl.
                Assert.Equal(13, controls.Count);
                Assert.Contains(controls, c => c is ImageDropdown);
                Assert.Equal(1, form.Ddf.AvailableChannels);
            });
        }

        [Fact]
        public void OpenRefusesAFileThatIsNoDDF()
        {
            program.Run(() =>
            {
                // Well-formed XML whose root is not a DDF, written to the temporary folder.
                string file = Path.Combine(Path.GetTempPath(), "nodd.xml");
                File.WriteAllText(file, "<settings><Raster>1</Raster></settings>");
                DDFForm form = null;
                // No handler is given, so UI.Modal closes the message box and only collects its
                // text.
                var messages = UI.Modal(() => form = program.Main.openDDF(file));
                Assert.Null(form);
                Assert.Empty(program.Main.MdiChildren);
                Assert.Contains("not a DDF", messages.Single());
            });
        }

        [Fact]
        public void OpenRunsTheCheckAndAppliesTheChosenRepairs()
        {
            program.Run(() =>
            {
                string file = UI.Data("broken.xml");
                DDFForm form = null;
                // The first modal window is the check window: the handler ticks every problem and
                // then picks the repair for two of them.
                UI.Modal(() => form = program.Main.openDDF(file), check =>
                {
                    TreeView tree = (TreeView)UI.Find(check, "treeViewNodes");
                    // Checking each top-level node selects every found problem for repair.
                    foreach (TreeNode node in tree.Nodes)
                        node.Checked = true;
                    // Das unbekannte Attribut wird gelöscht, das fehlende left bekommt einen eigenen Wert
                    tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith("function")).Nodes[0];
                    // For this node the default option must be unavailable, which leaves delete or
                    // a user value.
                    Assert.False(UI.Find(check, "radioButtonDefault").Enabled);
                    ((RadioButton)UI.Find(check, "radioButtonDelete")).Checked = true;
                    tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith("label")).Nodes[0];
                    ((RadioButton)UI.Find(check, "radioButtonUser")).Checked = true;
                    // Supplies the value the missing left attribute gets.
                    UI.Find(check, "textBoxUserValue").Text = "30";
                    ((Button)UI.Find(check, "buttonOK")).PerformClick();
                });
                // The chosen repairs are applied before openDDF returns: the blink element and the
                // colour attribute are gone, and left is 30 both in the XML and on the drawn
                // label.
                Assert.Null(form.Ddf.getNode("blink"));
                Assert.Null(form.Ddf.getNode("function").Attributes["colour"]);
                Assert.Equal("30", form.Ddf.getValue("label", "left"));
                Assert.Equal(30, form.Controls.OfType<DDF_Label>().Single().Left);
            });
        }

        [Fact]
        public void CancelOnTheCheckOfADocumentThatCannotBeDrawnReportsItAndKeepsTheOthers()
        {
            program.Run(() =>
            {
                // A second document is opened first to show that a failed open leaves other
                // windows alone.
                DDFForm other = program.Main.openDDF(UI.Data("all.xml"));
                string file = Path.Combine(Path.GetTempPath(), "nocaption.xml");
                // The broken sample without its caption attribute gives a document that cannot be
                // drawn.
                File.WriteAllText(file, File.ReadAllText(UI.Data("broken.xml")).Replace("caption=\"Name\" ", ""));
                DDFForm form = null;
                // Cancel closes the check window; the report that follows finds no handler left
                // and is closed by UI.Modal.
                var messages = UI.Modal(() => form = program.Main.openDDF(file), check => ((Button)UI.Find(check, "buttonAbbrechen")).PerformClick());
                Assert.Null(form);
                Assert.Equal(new Form[] { other }, program.Main.MdiChildren);
                Assert.Single(messages);
            });
        }

        [Fact]
        public void SaveWritesTheDocumentBack()
        {
            program.Run(() =>
            {
                string file = UI.Data("all.xml");
                DDFForm form = program.Main.openDDF(file);
                // The XML is edited directly, bypassing the controls, so isChanged has to be set
                // by hand.
                form.Ddf.getNode("label").Attributes["caption"].InnerText = "Changed";
                form.Ddf.isChanged = true;
                // Save writes to the path the document was opened from, here the temporary copy.
                UI.Click(program.Main, "menuSave");
                Assert.False(form.Ddf.isChanged);
                XmlDocument saved = new XmlDocument();
                saved.Load(file);
                Assert.Equal("Changed", saved.SelectSingleNode("//label/@caption").Value);
            });
        }

        [Fact]
        public void SaveAsWritesANewFileAndRenamesTheWindow()
        {
            program.Run(() =>
            {
                UI.Click(program.Main, "menuNew");
                string file = Path.Combine(Path.GetTempPath(), "saved-as.xml");
                // Passing the path straight to saveFileAs avoids the file dialog.
                Assert.True(Active.saveFileAs(file));
                Assert.Equal("saved-as.xml", Active.Text);
                // Once the document has a file behind it, upload becomes possible.
                Assert.True(Active.canUpload);
                Assert.Equal("device", new XmlDocument { InnerXml = File.ReadAllText(file) }.DocumentElement.Name);
            });
        }

        [Fact]
        public void CloseAsksAndNoDiscardsTheChanges()
        {
            program.Run(() =>
            {
                // A folder of its own, so it can be deleted to make saving fail.
                string folder = Path.Combine(Path.GetTempPath(), "ddftest-" + System.Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                string file = Path.Combine(folder, "all.xml");
                File.Copy(UI.Data("all.xml"), file);
                DDFForm form = program.Main.openDDF(file);
                form.Ddf.getNode("label").Attributes["caption"].InnerText = "Changed";
                form.Ddf.isChanged = true;
                // Ja, doch das Speichern schlägt fehl: das Fenster bleibt mit seinen Änderungen offen
                Directory.Delete(folder, true);
                // Yes gives two messages: the save question and the error of the failed save.
                var messages = UI.Modal(() => UI.Click(program.Main, "menuClose"), UI.Answer("Yes"));
                Assert.Equal(2, messages.Count);
                Assert.Same(form, program.Main.MdiChildren.Single());
                Assert.True(form.Ddf.isChanged);
                // The file is restored unchanged so the No path can be checked against its
                // content.
                Directory.CreateDirectory(folder);
                File.Copy(UI.Data("all.xml"), file);
                // No closes the window without writing the file.
                messages = UI.Modal(() => UI.Click(program.Main, "menuClose"), UI.Answer("No"));
                Assert.Equal("The DDF has been changed. Save the changes?", messages.Single());
                Assert.Empty(program.Main.MdiChildren);
                Assert.DoesNotContain("Changed", File.ReadAllText(file));
            });
        }

        [Fact]
        public void CloseOfANewDocumentKeepsTheWindowWhenTheFileDialogIsCancelled()
        {
            program.Run(() =>
            {
                // A new document has no file yet, so Yes on close opens a save dialog.
                UI.Click(program.Main, "menuNew");
                Active.Ddf.isChanged = true;
                // Three handlers in opening order: Yes on the question, then the save dialog is
                // closed without choosing a file.
                UI.Modal(() => UI.Click(program.Main, "menuClose"), UI.Answer("Yes"), dialog => dialog.Close());
                Assert.Single(program.Main.MdiChildren);
                // Ein Name, unter dem nicht gespeichert werden kann: das Fenster bleibt ebenso
                var messages = UI.Modal(() => UI.Click(program.Main, "menuClose"), UI.Answer("Yes"), dialog =>
                {
                    // Recursive enumeration of all descendants, because the dialog's file name box
                    // sits inside nested containers.
                    System.Func<Control, System.Collections.Generic.IEnumerable<Control>> all = null;
                    all = c => c.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(all(child)));
                    // The editable combo box is taken as the file name field; the path given is
                    // one where the file cannot be written.
                    all(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = "/proc/new.xml";
                    all(dialog).OfType<Button>().First(b => b.Text == "Save").PerformClick();
                });
                // Again the save question plus the error of the failed save.
                Assert.Equal(2, messages.Count);
                Assert.Single(program.Main.MdiChildren);
            });
        }

        [Fact]
        public void ExitClosesTheDocumentsAndSavesTheSettings()
        {
            program.Run(() =>
            {
                // A separate main window, so Exit disposes it and not the fixture's window.
                Form1 main = new Form1();
                main.Show();
                UI.Click(main, "menuNew");
                ((DDFForm)main.ActiveMdiChild).Ddf.isChanged = true;
                // Changed only in memory; it reaches settings.xcq only when an exit goes through.
                main.Save.SetSetting("Raster", "5");
                // Ja und Abbrechen im Dateidialog: eine Frage, das Programm bleibt offen
                var messages = UI.Modal(() => UI.Click(main, "menuExit"), UI.Answer("Yes"), dialog => dialog.Close());
                // The file dialog has no message text, so only the save question is counted.
                Assert.Single(messages);
                Assert.Single(main.MdiChildren);
                // The cancelled exit left the settings file unwritten.
                Assert.DoesNotContain("<Raster>5</Raster>", File.ReadAllText(Path.Combine(Application.StartupPath, "settings.xcq")));
                // No discards the document and lets the exit finish, which writes the settings.
                messages = UI.Modal(() => UI.Click(main, "menuExit"), UI.Answer("No"));
                Assert.Single(messages);
                Assert.True(main.IsDisposed);
                Assert.Contains("<Raster>5</Raster>", File.ReadAllText(Path.Combine(Application.StartupPath, "settings.xcq")));
                // Writes Raster as 10 through the fixture's window, so the file no longer holds
                // the 5 written by this test.
                program.Main.Save.SetSetting("Raster", "10");
                program.Main.Save.saveToFile();
            });
        }
    }
}
