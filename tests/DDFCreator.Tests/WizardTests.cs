/*
 * Drives the example wizard host by clicking its Next and Back buttons and setting step controls.
 * It checks each step's title, the summary text and the final Result string. Start loads
 * example.xml from the application folder, and Control<T> searches the step currently shown, so
 * every lookup follows the active step. One test turns on UserAddLine for the grid in a temp copy
 * of that file. The last test builds WizardBase directly from a document whose root is not wizard.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Wizard;
using Wizard.Controls;
using WizardExample;
using Xunit;

namespace DDFCreator.Tests
{
    /// <summary>
    /// The wizard library as its example host uses it.
    /// </summary>
    [Collection("Program")]
    public class WizardTests
    {
        private ProgramFixture program;

        public WizardTests(ProgramFixture fixture)
        {
            program = fixture;
        }

        private static ExampleForm Start()
        {
            ExampleForm form = new ExampleForm(Path.Combine(Application.StartupPath, "example.xml"));
            form.Show();
            return form;
        }

        private static T Control<T>(ExampleForm form) where T : Control
        {
            // Returns the first match on the current step and throws if that step has no control
            // of type T.
            return form.Wizard.Controls.OfType<T>().First();
        }

        [Fact]
        public void TheStepsRunInOrderAndTheResultsAreCollected()
        {
            program.Run(() =>
            {
                ExampleForm form = Start();
                Assert.Equal("Device", form.Wizard.Text);
                // On the first step there is nothing to go back to, so Back is disabled.
                Assert.False(form.ButtonBack.Enabled);
                Assert.Equal("Choose the kind of device:", form.Wizard.Controls.OfType<WizardLabel>().First().Text);
                RadioButton dimmer = Control<WizardRadioButton>(form).Controls.OfType<RadioButton>().Single(r => r.Text == "Dimmer");
                Assert.True(dimmer.Checked);
                form.ButtonNext.PerformClick();

                Assert.Equal("Channels", form.Wizard.Text);
                WizardGridView grid = Control<WizardGridView>(form);
                // One button click leaves two rows; the second row becomes Channel 1 with function
                // strobe in the result.
                Control<WizardButton>(form).PerformClick();
                Assert.Equal(2, grid.Rows.Count);
                grid.Rows[1].Cells[1].Value = "strobe";
                form.ButtonNext.PerformClick();

                Assert.Equal("Mode", form.Wizard.Text);
                Control<WizardComboBox>(form).SelectedItem = "16 bit";
                form.ButtonNext.PerformClick();

                // On the last step the Next button reads Finish, and the summary box lists the
                // choices made so far.
                Assert.Equal("Finish", form.ButtonNext.Text);
                string summary = Control<TextBox>(form).Text;
                Assert.Contains("Device: Dimmer", summary);
                Assert.Contains("Function: strobe", summary);
                Assert.Contains("Mode: 16 bit", summary);
                form.ButtonNext.PerformClick();
                // Finishing joins the results with CRLF and closes the form, which leaves it
                // disposed.
                Assert.Equal("Device: Dimmer\r\nChannel 0: dimmer\r\nChannel 1: strobe\r\nMode: 16 bit", form.Result);
                Assert.True(form.IsDisposed);
            });
        }

        [Fact]
        public void AGridWithNewLinesKeepsItsRowsWhenTheStepIsEnteredAgain()
        {
            program.Run(() =>
            {
                XmlDocument document = new XmlDocument();
                document.Load(Path.Combine(Application.StartupPath, "example.xml"));
                ((XmlElement)document.SelectSingleNode("//GridView")).SetAttribute("UserAddLine", "true");
                string file = Path.Combine(Path.GetTempPath(), "wizard-addline.xml");
                document.Save(file);
                ExampleForm form = new ExampleForm(file);
                form.Show();
                form.ButtonNext.PerformClick();
                Control<WizardButton>(form).PerformClick();
                Assert.Equal(3, Control<WizardGridView>(form).Rows.Count);
                // Leaving the grid step and returning to it twice must neither add nor drop rows.
                for (int i = 0; i < 2; i++)
                {
                    form.ButtonNext.PerformClick();
                    form.ButtonBack.PerformClick();
                }
                Assert.Equal(3, Control<WizardGridView>(form).Rows.Count);
                form.Close();
            });
        }

        [Fact]
        public void TheIfElseActionSkipsAStepAndBackReturnsOnTheWayTaken()
        {
            program.Run(() =>
            {
                ExampleForm form = Start();
                // Erst über die Tabelle, dann zurück und am Schritt vorbei
                form.ButtonNext.PerformClick();
                Control<WizardButton>(form).PerformClick();
                form.ButtonNext.PerformClick();
                form.ButtonBack.PerformClick();
                form.ButtonBack.PerformClick();
                // Choosing Scanner makes Next jump from Device straight to Mode, past the Channels
                // step.
                Control<WizardRadioButton>(form).Controls.OfType<RadioButton>().Single(r => r.Text == "Scanner").Checked = true;
                form.ButtonNext.PerformClick();
                Assert.Equal("Mode", form.Wizard.Text);
                // Back follows the path taken, so it returns to Device rather than to the skipped
                // Channels step.
                form.ButtonBack.PerformClick();
                Assert.Equal("Device", form.Wizard.Text);
                Assert.True(Control<WizardRadioButton>(form).Controls.OfType<RadioButton>().Single(r => r.Text == "Scanner").Checked);
                // Next goes to Mode, then to the summary, then finishes; with the table step
                // skipped, the result has no channel lines.
                form.ButtonNext.PerformClick();
                form.ButtonNext.PerformClick();
                form.ButtonNext.PerformClick();
                Assert.Equal("Device: Scanner\r\nMode: 8 bit", form.Result);
            });
        }

        [Fact]
        public void ADocumentWhoseRootIsNotWizardIsRefused()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<device />");
            Exception refused = Assert.ThrowsAny<Exception>(() => new WizardBase(document));
            // Only the type name is compared, since the exception type is looked up by name here.
            Assert.Equal("WrongWizardXmlException", refused.GetType().Name);
        }
    }
}
