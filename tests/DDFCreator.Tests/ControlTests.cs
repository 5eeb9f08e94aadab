/*
 * Drives document windows of the running main program with simulated mouse, key and menu input,
 * then checks both the controls on screen and the DDF attributes written back. Each test runs its
 * body through the shared fixture's Run. It works either on a fresh copy of all.xml or on an empty
 * document from the New menu. The Program collection gives every test the same fixture and keeps
 * them from running in parallel. Reflection reads private fields of controls and dialogs where the
 * behaviour under check has no public handle.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DDFCreator.ControlWindows;
using DDFCreator.Controls;
using DDFCreator.OtherWindows;
using Xunit;

namespace DDFCreator.Tests
{
    /// <summary>
    /// The controls on a document window: draw, add, properties, select, move, scale, delete,
    /// clipboard, undo, resize and the help.
    /// </summary>
    [Collection("Program")]
    public class ControlTests
    {
        /// <summary>
        /// Fixture that xUnit passes to the constructor through the Program collection; every test
        /// works on its Main window.
        /// </summary>
        private ProgramFixture program;

        public ControlTests(ProgramFixture fixture)
        {
            program = fixture;
        }

        /// <summary>
        /// Opens all.xml as a new document window; the positions and attribute values asserted
        /// below are the ones that file holds.
        /// </summary>
        private DDFForm Open()
        {
            return program.Main.openDDF(UI.Data("all.xml"));
        }

        /// <summary>
        /// Returns the first child control of type T, or the first one whose Text equals caption;
        /// First throws when nothing matches, so a missing control fails the test right at this
        /// call.
        /// </summary>
        private static T Get<T>(DDFForm form, string caption = null) where T : Control
        {
            return form.Controls.OfType<T>().First(c => caption == null || c.Text == caption);
        }

        /// <summary>
        /// Finds the Add submenu entry whose Tag is the element name; Single throws if no entry or
        /// more than one entry carries that tag.
        /// </summary>
        private MenuItem AddEntry(string element)
        {
            return program.Main.menuAdd.MenuItems.Cast<MenuItem>().Single(m => (string)m.Tag == element);
        }

        [Fact]
        public void DrawPlacesEachControlAsItsElementSays()
        {
            // The first assertions read the layout straight after opening, so they check only what
            // drawing made of the XML.
            program.Run(() =>
            {
                DDFForm form = Open();
                Assert.Equal(204, Get<Position>(form).Left);
                Assert.Equal(29, Get<Slider>(form).Height);
                Line line = Get<Line>(form);
                Assert.True(line.HORIZONTAL);
                Assert.Equal(180, line.Width);
                Assert.Equal(2, Get<ImageDropdown>(form).Items.Count);
                Assert.Equal(2, Get<Options>(form).Controls.OfType<Option>().Count());
                Assert.Equal("Device name", Get<Devicename>(form).Text);
                Assert.Equal(new System.Drawing.Rectangle(10, 250, 50, 17), Get<Command>(form).Bounds);

                // Ein Icon, das kein Bild ist, nimmt dem gelesenen davor nichts
                string broken = Path.Combine(Application.StartupPath, "Images", "Icons", "Broken.png");
                // A .png file that holds plain text, so loading it as an image fails.
                File.WriteAllText(broken, "no image");
                // The first two items with a color attribute get one readable icon and one
                // unreadable one, and refresh redraws the document from the changed XML.
                XmlNodeList items = form.Ddf.getRootNode().SelectNodes("//item[@color]");
                items[0].Attributes.Append(form.Ddf.getNewAttribute("icon")).Value = "Icon.png";
                items[1].Attributes.Append(form.Ddf.getNewAttribute("icon")).Value = "Broken.png";
                form.Ddf.refresh();
                System.Exception drawError = null;
                // Errors raised while painting on the UI thread arrive through
                // Application.ThreadException and are not thrown here, so the handler records
                // them; the handler is removed and the file deleted before the assert.
                System.Threading.ThreadExceptionEventHandler catcher = (sender, e) => drawError = e.Exception;
                Application.ThreadException += catcher;
                // Dropping the list down and pumping messages makes the items paint, including the
                // one with the broken icon.
                Get<ImageDropdown>(form).DroppedDown = true;
                Application.DoEvents();
                Get<ImageDropdown>(form).DroppedDown = false;
                Application.ThreadException -= catcher;
                File.Delete(broken);
                Assert.Null(drawError);
            });
        }

        [Fact]
        public void AddPutsEveryElementAtTheClickedPointAndTheFilePassesTheCheck()
        {
            program.Run(() =>
            {
                // menuNew opens an empty document, which becomes the active MDI child.
                UI.Click(program.Main, "menuNew");
                DDFForm form = (DDFForm)program.Main.ActiveMdiChild;
                string[] elements = { "deviceimage", "devicename", "deviceadress", "position", "label", "dropdown",
                    "slider", "options", "onoff", "command", "line", "colorpicker" };
                // Each element is added through the context menu at (20, 40); the command's
                // location afterwards is exactly (20, 40), so the click point is used without any
                // shift.
                foreach (string element in elements)
                    UI.ContextMenu(program.Main, form, 20, 40, AddEntry(element));
                // While the form itself is the context, the option entry must be disabled and the
                // slider entry enabled; the assert fails if either one differs.
                Assert.False(AddEntry("option").Enabled || !AddEntry("slider").Enabled);
                Assert.Equal(elements.Length, form.Controls.OfType<IDDFControl>().Count());
                Assert.Equal(new System.Drawing.Point(20, 40), Get<Command>(form).Location);

                // A second device address is refused with a message box, which Modal closes and
                // whose text it returns.
                var messages = UI.Modal(() => UI.ContextMenu(program.Main, form, 60, 60, AddEntry("deviceadress")));
                Assert.Equal("This element cannot be added any more often.", messages.Single());

                // Adding the options element made exactly one option; right-clicking that option
                // flips the menu so that option is enabled and slider is disabled.
                Option option = Get<Options>(form).Controls.OfType<Option>().Single();
                UI.Mouse(option, "Down", MouseButtons.Right, 1, 1);
                Assert.True(AddEntry("option").Enabled && !AddEntry("slider").Enabled);
                AddEntry("option").PerformClick();
                Assert.Equal(2, Get<Options>(form).Controls.OfType<Option>().Count());

                // The document is saved and opened again; a check dialog appearing on open would
                // set checkShown, so false means the added elements make a valid file.
                string file = Path.Combine(Path.GetTempPath(), "added.xml");
                form.saveFileAs(file);
                bool checkShown = false;
                UI.Modal(() => program.Main.openDDF(file), dialog => { checkShown = true; dialog.Close(); });
                Assert.False(checkShown);
            });
        }

        [Fact]
        public void PropertiesWriteTheAttributesBack()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                // The right-click marks the label as the context target; Properties opens its
                // Eigen_Label dialog without blocking, so it is found through OpenForms.
                UI.Mouse(Get<DDF_Label>(form), "Down", MouseButtons.Right, 1, 1);
                program.Main.menuProperties.PerformClick();
                Eigen_Label dialog = Application.OpenForms.OfType<Eigen_Label>().Single();
                UI.Find(dialog, "textBoxLabel").Text = "Intensity";
                ((Button)UI.Find(dialog, "buttonOK")).PerformClick();
                // OK writes the caption into the XML, sets the changed flag and retitles the
                // control, which Get then finds by its new text.
                Assert.Equal("Intensity", form.Ddf.getValue("label", "caption"));
                Assert.True(form.Ddf.isChanged);
                Assert.NotNull(Get<DDF_Label>(form, "Intensity"));

                // Ein Doppelklick öffnet das Fenster ebenso
                OnOff onoff = Get<OnOff>(form);
                // Two OnClick calls in a row count as a double click.
                UI.Raise(onoff, "OnClick", System.EventArgs.Empty);
                UI.Raise(onoff, "OnClick", System.EventArgs.Empty);
                Eigen_OnOff onoffDialog = Application.OpenForms.OfType<Eigen_OnOff>().Single();
                onoffDialog.Show();
                UI.Find(onoffDialog, "textBoxChannel").Text = "7";
                // Channel 7 is not in the sample, so OK reports it and writes nothing; channel 1
                // with on value 200 then passes and both attributes are written.
                var messages = UI.Modal(() => ((Button)UI.Find(onoffDialog, "buttonOK")).PerformClick());
                Assert.Equal("The chosen channel does not exist in the DDF.", messages.Single());
                UI.Find(onoffDialog, "textBoxChannel").Text = "1";
                UI.Find(onoffDialog, "textBoxOnvalue").Text = "200";
                ((Button)UI.Find(onoffDialog, "buttonOK")).PerformClick();
                Assert.Equal("200", form.Ddf.getValue("onoff", "onvalue"));
                Assert.Equal("1", form.Ddf.getValue("onoff", "channel"));

                // Auf einer Option öffnet "Eigenschaften" den Dialog dieser Option wie ein Doppelklick
                Option optionB = Get<Options>(form).Controls.OfType<Option>().Single(o => o.Text == "B");
                // The pointer is placed over option B in addition to the right-click on it; the
                // dialog's private OptionNode must then be B's own XML node.
                Cursor.Position = optionB.PointToScreen(new System.Drawing.Point(3, 3));
                UI.Mouse(optionB, "Down", MouseButtons.Right, 3, 3);
                UI.Popup(program.Main.mainContextMenu);
                program.Main.menuProperties.PerformClick();
                Form optionsDialog = Application.OpenForms.OfType<Eigen_Options>().Single();
                Assert.Same(optionB.getXmlNode(), typeof(Eigen_Options).GetField("OptionNode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(optionsDialog));
                optionsDialog.Close();

                // Beide Dropdowns öffnen Eigen_Dropdown
                foreach (Dropdown dropdown in form.Controls.OfType<Dropdown>().ToList())
                {
                    // Each Dropdown is double-clicked, and its dialog's private node field must be
                    // that control's own node.
                    UI.Raise(dropdown, "OnClick", System.EventArgs.Empty);
                    UI.Raise(dropdown, "OnClick", System.EventArgs.Empty);
                    Form dropdownDialog = Application.OpenForms.OfType<Eigen_Dropdown>().Single();
                    Assert.Same(dropdown.getXmlNode(), typeof(Eigen_Dropdown).GetField("node", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dropdownDialog));
                    dropdownDialog.Close();
                }
            });
        }

        [Fact]
        public void SelectedControlsMoveOnTheRasterAndTheirPlaceIsWritten()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                Command command = Get<Command>(form);
                OnOff onoff = Get<OnOff>(form);
                // Clicking command, then onoff with shiftEnable set, marks both; shiftEnable is
                // cleared afterwards so later clicks select a single control again.
                UI.Mouse(command, "Down", MouseButtons.Left, 5, 5);
                form.Elem.shiftEnable = true;
                UI.Mouse(onoff, "Down", MouseButtons.Left, 5, 5);
                form.Elem.shiftEnable = false;
                Assert.Equal(2, form.Elem.markedControls.Count);
                // The drag goes from (5,5) to (25,15), a shift of 20 right and 10 down: command
                // goes from (10,250) to (30,260) and onoff's left from 10 to 30, so dragging one
                // marked control moves them all.
                UI.Mouse(onoff, "Move", MouseButtons.Left, 17, 5);
                UI.Mouse(onoff, "Move", MouseButtons.Left, 25, 15);
                UI.Mouse(onoff, "Up", MouseButtons.Left, 25, 15);
                Assert.Equal("30", form.Ddf.getValue("command", "left"));
                Assert.Equal("260", form.Ddf.getValue("command", "top"));
                Assert.Equal("30", form.Ddf.getValue("onoff", "left"));

                // Pfeiltasten: ein Rasterschritt, übernommen durch timerKeyMove
                UI.Key(command, Keys.Down);
                // Down moves the marked controls one raster step at once on screen, 260 to 270;
                // the XML follows only after timerKeyMove fires, hence the wait, and onoff goes
                // along to 240.
                Assert.Equal(270, command.Top);
                UI.Wait(800);
                Assert.Equal("270", form.Ddf.getValue("command", "top"));
                Assert.Equal("240", form.Ddf.getValue("onoff", "top"));

                // Auswahlrechteck
                UI.Mouse(form, "Down", MouseButtons.Left, 0, 200);
                UI.Mouse(form, "Move", MouseButtons.Left, 150, 300);
                UI.Mouse(form, "Up", MouseButtons.Left, 150, 300);
                Assert.Equal(new IDDFControl[] { command, onoff }.OrderBy(c => c.GetHashCode()),
                    form.Elem.markedControls.Values.OrderBy(c => c.GetHashCode()));

                // Ein Klick danach wählt nur, was er trifft: nichts auf leerer Fläche, die Linie daneben
                UI.Mouse(form, "Move", MouseButtons.None, 190, 330);
                UI.Mouse(form, "Down", MouseButtons.Left, 5, 215);
                UI.Mouse(form, "Up", MouseButtons.Left, 5, 215);
                Assert.Empty(form.Elem.markedControls);
                UI.Mouse(form, "Down", MouseButtons.Left, 100, 282);
                UI.Mouse(form, "Up", MouseButtons.Left, 100, 282);
                Assert.True(Get<Line>(form).isMarked());
            });
        }

        [Fact]
        public void TheHandlesScaleAControlAndTheSizeIsWritten()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                Slider slider = Get<Slider>(form);
                // A left click marks the slider and brings up its handles; rect and PinArray are
                // private, and the handle at index 7 is dragged here. The handles must be children
                // of the form, not of the slider.
                UI.Mouse(slider, "Down", MouseButtons.Left, 5, 5);
                object rect = typeof(Slider).GetField("rect", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(slider);
                Panel corner = ((Panel[])rect.GetType().GetField("PinArray", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(rect))[7];
                Assert.Same(form, corner.Parent);
                UI.Mouse(corner, "Down", MouseButtons.Left, 2, 2);
                // A move without a button at the start point comes before the drag, which pulls
                // the handle 20 right and 10 down; on Up the new width and height are written to
                // the XML.
                UI.Mouse(corner, "Move", MouseButtons.None, 2, 2);
                UI.Mouse(corner, "Move", MouseButtons.Left, 22, 12);
                UI.Mouse(corner, "Up", MouseButtons.Left, 22, 12);
                Assert.Equal("200", form.Ddf.getValue("slider", "width"));
                Assert.Equal("50", form.Ddf.getValue("slider", "height"));
            });
        }

        [Fact]
        public void DeleteRemovesTheMarkedDeletableControls()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                UI.Mouse(Get<Command>(form), "Down", MouseButtons.Left, 5, 5);
                // The Delete key removes both the command's XML node and its control.
                UI.Key(form, Keys.Delete);
                Assert.Null(form.Ddf.getNode("command"));
                Assert.Empty(form.Controls.OfType<Command>());

                // The DMX address control cannot be deleted: menuDelete is disabled, and clicking
                // it anyway leaves the node in place.
                UI.Mouse(Get<Deviceadress>(form, "DMX address"), "Down", MouseButtons.Right, 1, 1);
                Assert.False(program.Main.menuDelete.Enabled);
                program.Main.menuDelete.PerformClick();
                Assert.NotNull(form.Ddf.getNode("deviceadress"));
            });
        }

        [Fact]
        public void CopyAndPasteIntoAnotherDocumentAtTheClickedPoint()
        {
            program.Run(() =>
            {
                DDFForm source = Open();
                UI.Mouse(Get<Command>(source), "Down", MouseButtons.Left, 5, 5);
                source.Elem.shiftEnable = true;
                UI.Mouse(Get<OnOff>(source), "Down", MouseButtons.Left, 5, 5);
                source.Elem.shiftEnable = false;
                // Copies command at (10,250) and onoff at (10,220); onoff's top follows from the
                // move test, where one drag and one key step took it to 240.
                program.Main.menuCopy.PerformClick();

                UI.Click(program.Main, "menuNew");
                DDFForm target = (DDFForm)program.Main.ActiveMdiChild;
                // Pasting at (100,50) puts the selection's top-left there and keeps the offsets:
                // onoff lands on (100,50), and command, 30 lower, lands on (100,80).
                UI.ContextMenu(program.Main, target, 100, 50, program.Main.menuPaste);
                Assert.Equal(new System.Drawing.Point(100, 80), Get<Command>(target).Location);
                Assert.Equal(new System.Drawing.Point(100, 50), Get<OnOff>(target).Location);
                Assert.Equal("Reset", target.Ddf.getValue("command", "caption"));
                // Copy leaves the source document unchanged.
                Assert.NotNull(source.Ddf.getNode("command"));

                // Ausschneiden entfernt die Controls aus der Quelle, Einfügen bringt sie zurück
                UI.Mouse(Get<Command>(target), "Down", MouseButtons.Left, 5, 5);
                // Ctrl+X removes command from the target, Ctrl+V brings it back from the
                // clipboard, and Ctrl+Z takes that paste back.
                UI.Key(target, Keys.Control | Keys.X);
                Assert.Null(target.Ddf.getNode("command"));
                UI.Key(target, Keys.Control | Keys.V);
                Assert.Single(target.Controls.OfType<Command>());
                UI.Key(target, Keys.Control | Keys.Z);
                Assert.Empty(target.Controls.OfType<Command>());
            });
        }

        [Fact]
        public void UndoTakesBackTheLastWholeStep()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                Command command = Get<Command>(form);
                UI.Mouse(command, "Down", MouseButtons.Left, 5, 5);
                form.Elem.shiftEnable = true;
                UI.Mouse(Get<OnOff>(form), "Down", MouseButtons.Left, 5, 5);
                form.Elem.shiftEnable = false;
                // Both marked controls are dragged 10 right, left 10 to 20, and then Delete
                // removes them; these are two backup entries even though each step touched two
                // controls.
                UI.Mouse(command, "Move", MouseButtons.Left, 15, 5);
                UI.Mouse(command, "Up", MouseButtons.Left, 15, 5);
                UI.Key(form, Keys.Delete);
                Assert.Null(form.Ddf.getNode("onoff"));
                Assert.Equal(2, form.Ddf.getBackUpTableCount());
                // Opening the context menu sets menuBack's text to the step count of the active
                // document.
                UI.Mouse(form, "Down", MouseButtons.Right, 1, 1);
                UI.Popup(program.Main.mainContextMenu);
                Assert.Equal("Undo (2)", program.Main.menuBack.Text);
                // Ein zweites Dokument zeigt seine eigenen Schritte und seine leere Auswahl
                DDFForm second = Open();
                UI.Mouse(second, "Down", MouseButtons.Right, 1, 1);
                UI.Popup(program.Main.mainContextMenu);
                Assert.Equal("Undo (0)", program.Main.menuBack.Text);
                Assert.False(program.Main.menuCopy.Enabled);
                form.Activate();
                UI.Popup(program.Main.mainContextMenu);
                Assert.Equal("Undo (2)", program.Main.menuBack.Text);

                // The first undo reverses the delete and restores both at left 20; Ctrl+Z then
                // reverses the move back to 10 and empties the backup table.
                program.Main.menuBack.PerformClick();
                Assert.Equal("20", form.Ddf.getValue("command", "left"));
                Assert.Equal("20", form.Ddf.getValue("onoff", "left"));
                UI.Key(form, Keys.Control | Keys.Z);
                Assert.Equal("10", form.Ddf.getValue("command", "left"));
                Assert.Equal("10", form.Ddf.getValue("onoff", "left"));
                Assert.Equal(0, form.Ddf.getBackUpTableCount());
            });
        }

        [Fact]
        public void ResizingTheWindowWritesTheFormSize()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                // Ein Schritt: unter Mono kommt beim Ziehen ein Resize erst beim Loslassen
                form.Size = new System.Drawing.Size(258, 386);
                UI.Wait(800);
                Assert.Equal("250", form.Ddf.getValue("form", "width"));
                Assert.Equal("350", form.Ddf.getValue("form", "height"));
                Assert.Equal(1, form.Ddf.getBackUpTableCount());
                // Ein Ziehen am Rand: mehrere Größenänderungen, eine Übernahme
                form.Size = new System.Drawing.Size(400, 420);
                form.Size = new System.Drawing.Size(308, 336);
                UI.Wait(800);
                Assert.Equal("300", form.Ddf.getValue("form", "width"));
                Assert.Equal("300", form.Ddf.getValue("form", "height"));
                Assert.Equal(2, form.Ddf.getBackUpTableCount());
            });
        }

        [Fact]
        public void HelpShowsHowToAddASlider()
        {
            program.Run(() =>
            {
                UI.Click(program.Main, "menuNew");
                DDFForm form = (DDFForm)program.Main.ActiveMdiChild;
                // Das Kontextmenü bleibt nach der Vorführung offen, bis der Nutzer es schließt (hier: Monos MenuTracker)
                Timer close = new Timer { Interval = 200 };
                close.Tick += delegate
                {
                    object tracker = typeof(Menu).GetField("tracker", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(program.Main.mainContextMenu);
                    if (form.Ddf.getNode("slider") != null && tracker != null)
                        tracker.GetType().GetMethod("Deactivate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).Invoke(tracker, null);
                };
                // Der Zeiger führt über "Einfügen" zu "Schieberegler"
                var highlighted = new System.Collections.Generic.List<MenuItem>();
                // Records each top-level context entry and each Add entry as it is highlighted;
                // the demonstration must highlight Add first and the slider entry last.
                foreach (MenuItem item in program.Main.mainContextMenu.MenuItems.Cast<MenuItem>().Concat(program.Main.menuAdd.MenuItems.Cast<MenuItem>()))
                    item.Select += delegate { highlighted.Add(item); };
                close.Start();
                UI.Click(program.Main, "menuHelpAdd");
                // The timer is stopped once the help click returns; the demonstrated slider is
                // placed at (100,100).
                close.Stop();
                Assert.Equal(new System.Drawing.Point(100, 100), Get<Slider>(form).Location);
                Assert.Equal(program.Main.menuAdd, highlighted.First());
                Assert.Equal(program.Main.menuAddSlider, highlighted.Last());
            });
        }

        [Fact]
        public void AColorpickerIsSelectedAndDeselectedLikeTheOthers()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                Colorpicker picker = Get<Colorpicker>(form);
                Assert.NotNull(picker.Image);
                // With shiftEnable set, a second click on a marked picker unmarks it again.
                form.Elem.shiftEnable = true;
                UI.Mouse(picker, "Down", MouseButtons.Left, 5, 5);
                Assert.True(picker.isMarked());
                UI.Mouse(picker, "Down", MouseButtons.Left, 5, 5);
                Assert.False(picker.isMarked());
                form.Elem.shiftEnable = false;

                picker.openSettingsMenu(form.Ddf, program.Main.Language, program.Main.Save, true);
                Eigen_Colorpicker dialog = Application.OpenForms.OfType<Eigen_Colorpicker>().Single();
                dialog.Show();
                UI.Find(dialog, "textBoxLayout").Text = "3";
                // Layout 3 is refused with a message; then 2 is written, and the picker still has
                // an image after it is redrawn.
                var messages = UI.Modal(() => ((Button)UI.Find(dialog, "buttonOK")).PerformClick());
                Assert.Equal("The layout must be 1 or 2.", messages.Single());
                UI.Find(dialog, "textBoxLayout").Text = "2";
                ((Button)UI.Find(dialog, "buttonOK")).PerformClick();
                Assert.Equal("2", form.Ddf.getValue("colorpicker", "layout"));
                Assert.NotNull(Get<Colorpicker>(form).Image);
            });
        }

        [Fact]
        public void TheDeviceImageIsPickedFromTheImageFolder()
        {
            program.Run(() =>
            {
                DDFForm form = Open();
                // Removing the root image attribute and the width attribute leaves a device image
                // with no picture and no width.
                form.Ddf.getRootNode().Attributes.RemoveNamedItem("image");
                form.Ddf.getNode("deviceimage").Attributes.RemoveNamedItem("width");
                form.Ddf.refresh();
                Deviceimage image = Get<Deviceimage>(form);
                Assert.Null(image.Image);
                // OK ohne gewähltes Bild schreibt keinen Dateinamen
                image.openSettingsMenu(form.Ddf, program.Main.Language, program.Main.Save, true);
                Eigen_Deviceimage dialog = Application.OpenForms.OfType<Eigen_Deviceimage>().Single();
                dialog.Show();
                ((Button)UI.Find(dialog, "buttonOK")).PerformClick();
                Assert.Null(form.Ddf.getRootNode().Attributes["image"]);

                Get<Deviceimage>(form).openSettingsMenu(form.Ddf, program.Main.Language, program.Main.Save, true);
                dialog = Application.OpenForms.OfType<Eigen_Deviceimage>().Single();
                dialog.Show();
                // eine Breite, die es noch nicht gab, wird auch geprüft
                UI.Find(dialog, "textBoxWidth").Text = "wide";
                Assert.Single(UI.Modal(() => ((Button)UI.Find(dialog, "buttonOK")).PerformClick()));
                Assert.Null(form.Ddf.getNode("deviceimage").Attributes["width"]);
                UI.Find(dialog, "textBoxWidth").Text = "";
                // A double click on the picture box opens the file picker as a modal dialog;
                // choosing Light.gif and pressing OK in both dialogs writes it as the root image
                // and makes the control load it.
                UI.Modal(() => UI.Mouse(UI.Find(dialog, "pictureBoxImage"), "DoubleClick", MouseButtons.Left, 1, 1), picture =>
                {
                    ListBox files = (ListBox)UI.Find(picture, "listBoxFiles");
                    Assert.Contains("Light.gif", files.Items.Cast<string>());
                    files.SelectedItem = "Light.gif";
                    ((Button)UI.Find(picture, "buttonOK")).PerformClick();
                });
                ((Button)UI.Find(dialog, "buttonOK")).PerformClick();
                Assert.Equal("Light.gif", form.Ddf.getRootNode().Attributes["image"].Value);
                Assert.NotNull(Get<Deviceimage>(form).Image);
            });
        }
    }
}
