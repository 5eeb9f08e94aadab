/*
 * Saves a device document as a zip, checks the entry list, reopens the zip and compares its
 * document with the one saved, then saves again in place. Entries tests the archive and returns
 * its entry names with backslashes turned into slashes, sorted ordinally, so they can be compared
 * with a fixed array. The theory builds zips that hold either no xml entry or two, and expects
 * opening to be refused with a message.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DDFCreator.Controls;
using DDFCreator.OtherWindows;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace DDFCreator.Tests
{
    /// <summary>
    /// A DDF as a zip file with its device image and icons.
    /// </summary>
    [Collection("Program")]
    public class ZipTests
    {
        private ProgramFixture program;

        public ZipTests(ProgramFixture fixture)
        {
            program = fixture;
        }

        private static string[] Entries(string zip)
        {
            using (ZipFile file = new ZipFile(zip))
            {
                Assert.True(file.TestArchive(true));
                // Ordinal sorting puts Light.gif before icons/ZipOnly.png because uppercase L
                // sorts before lowercase i.
                return file.Cast<ZipEntry>().Select(e => e.Name.Replace('\\', '/')).OrderBy(n => n, System.StringComparer.Ordinal).ToArray();
            }
        }

        [Fact]
        public void SaveAsZipHoldsTheImagesAndOpeningItGivesTheSameDocument()
        {
            program.Run(() =>
            {
                // Ein Icon, das nur für diesen Test im Icon-Ordner liegt
                string icon = Path.Combine(Application.StartupPath, "Images", "Icons", "ZipOnly.png");
                // Overwrite is on, so the copy still succeeds if the icon is left over from an
                // earlier run.
                File.Copy(Path.Combine(Application.StartupPath, "Images", "Icons", "Icon.png"), icon, true);
                DDFForm form = program.Main.openDDF(UI.Data("all.xml"));
                form.Ddf.getNode("command").Attributes.Append(form.Ddf.getNewAttribute("icon")).Value = "ZipOnly.png";
                form.Ddf.refresh();
                string zip = Path.Combine(Path.GetTempPath(), "spot.zip");
                Assert.True(form.saveFileAs(zip));
                Assert.Equal("spot.zip", form.Text);
                // The document entry takes its name from the zip: spot.zip holds spot.xml, next to
                // the device image and the icon under icons/.
                Assert.Equal(new[] { "Light.gif", "icons/ZipOnly.png", "spot.xml" }, Entries(zip));
                string xml = form.Ddf.getRootNode().OuterXml;
                // Ein Icon, das nicht mehr zu lesen ist: das Archiv gilt nicht als gespeichert
                File.Delete(icon);
                // With the icon deleted, saving to a new zip returns false.
                Assert.False(form.saveFileAs(Path.Combine(Path.GetTempPath(), "spot-missing.zip")));
                form.Close();

                DDFForm opened = program.Main.openDDF(zip);
                Assert.Equal(xml, opened.Ddf.getRootNode().OuterXml);
                Assert.NotNull(opened.Controls.OfType<Command>().Single().Image);
                Assert.NotNull(opened.Controls.OfType<Deviceimage>().Single().Image);

                // Speichern schreibt das Archiv neu, das Icon kommt aus dem geladenen Archiv
                opened.Ddf.getNode("label").Attributes["caption"].Value = "Zipped";
                // Marks the document as changed so that menuSave writes it; a successful save
                // clears the flag again.
                opened.Ddf.isChanged = true;
                UI.Click(program.Main, "menuSave");
                Assert.False(opened.Ddf.isChanged);
                Assert.Contains("icons/ZipOnly.png", Entries(zip));
                opened.Close();
                Assert.Equal("Zipped", program.Main.openDDF(zip).Ddf.getValue("label", "caption"));
            });
        }

        [Theory]
        [InlineData("image.gif")]
        [InlineData("one.xml,two.xml")]
        public void AZipWithoutExactlyOneDDFIsRefused(string entries)
        {
            string[] names = entries.Split(',');
            program.Run(() =>
            {
                string zip = Path.Combine(Path.GetTempPath(), "refused.zip");
                using (ZipOutputStream s = new ZipOutputStream(File.Create(zip)))
                    foreach (string name in names)
                    {
                        s.PutNextEntry(new ZipEntry(name));
                        // Every entry gets the same bytes whatever its name; only the names decide
                        // whether the zip holds exactly one DDF.
                        byte[] data = File.ReadAllBytes(Path.Combine(Application.StartupPath, "newDDF.xcq"));
                        s.Write(data, 0, data.Length);
                    }
                DDFForm form = null;
                // UI.Modal collects the messages shown while opening; a refused zip leaves form
                // null.
                var messages = UI.Modal(() => form = program.Main.openDDF(zip));
                Assert.Null(form);
                Assert.Contains("The zip file must hold exactly one DDF (.xml).", messages.Single());
            });
        }
    }
}
