/*
 * Hosts a wizard loaded from an XML file and shows how an application drives it. The form seeds
 * the data entries that steps read and forwards its Back and Next buttons to the wizard. It
 * adjusts the buttons whenever a step is shown and reads the results when the wizard ends. Data is
 * addressed by a key and an index, such as lists 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Wizard;
using Wizard.WizardElements;

namespace WizardExample
{
    /// <summary>
    /// Example host of a wizard: Back and Next buttons below a WizardBase built from example.xml.
    /// When the wizard ends, the collected results are printed and the window closes.
    /// </summary>
    public class ExampleForm : Form
    {
        public WizardBase Wizard;
        public Button ButtonBack = new Button();
        public Button ButtonNext = new Button();
        /// <summary>
        /// Text assembled at the end and written to the console.
        /// </summary>
        public string Result;

        public ExampleForm(string wizardFile)
        {
            XmlDocument document = new XmlDocument();
            document.Load(wizardFile);
            Wizard = new WizardBase(document);
            Wizard.Location = new Point(10, 10);
            Wizard.Size = new Size(460, 300);

            // Die Daten, aus denen die Steuerelemente ihre Werte nehmen
            Wizard.InsertData("Choose the kind of device:", "text", 0);
            Wizard.InsertData("Device", "text", 1);
            Wizard.InsertData("Mode", "text", 2);
            // The lists entries hold arrays, so a combo box that uses one as its source gets one
            // item per element.
            Wizard.InsertData(new string[] { "Dimmer", "Scanner" }, "lists", 0);
            Wizard.InsertData(new string[] { "8 bit", "16 bit" }, "lists", 1);
            // rows 0 is a list with one row, while rows 1 is a single row object.
            Wizard.InsertData(new List<DataGridViewRow> { Row("0", "dimmer") }, "rows", 0);
            Wizard.InsertData(Row("1", ""), "rows", 1);

            Wizard.StepPerformed += new WizardBase.WizardEvent(Wizard_StepPerformed);
            Wizard.WizardEnd += new WizardBase.WizardEvent(Wizard_WizardEnd);

            ButtonBack.Text = "Back";
            ButtonBack.Location = new Point(290, 320);
            // The buttons only forward clicks to the wizard's actions.
            ButtonBack.Click += delegate { Wizard.BeforeButtonAction(); };
            ButtonNext.Location = new Point(380, 320);
            ButtonNext.Click += delegate { Wizard.NextButtonAction(); };

            ClientSize = new Size(480, 360);
            Controls.Add(Wizard);
            Controls.Add(ButtonBack);
            Controls.Add(ButtonNext);
            Text = "Wizard";

            // Called last, after the handlers and controls are attached, so any StepPerformed
            // raised for the first step already finds its handler.
            Wizard.StartWizard();
        }

        private static DataGridViewRow Row(string channel, string function)
        {
            DataGridViewRow row = new DataGridViewRow();
            row.Cells.Add(new DataGridViewTextBoxCell { Value = channel });
            row.Cells.Add(new DataGridViewTextBoxCell { Value = function });
            return row;
        }

        /// <summary>
        /// Each step says what the buttons show.
        /// </summary>
        private void Wizard_StepPerformed(WizardBase wBase, WizardStep step)
        {
            Wizard.Text = step.Headline;
            // Next shows "Next" unless the step supplies a text. Back stays enabled unless the
            // step explicitly disables it.
            ButtonNext.Text = step.NextButtonInfo.HasTextInfo ? step.NextButtonInfo.TextInfo : "Next";
            ButtonBack.Enabled = !step.BeforeButtonInfo.HasEnabledInfo || step.BeforeButtonInfo.EnabledInfo;
        }

        private void Wizard_WizardEnd(WizardBase wBase, WizardStep step)
        {
            object device = wBase.GetData("device", 0).DataObject;
            // A null device object concatenates as empty text.
            Result = "Device: " + device + "\r\n";
            // Die Kanäle nur, wenn der Weg über den Schritt der Tabelle ging: die Daten übersprungener Schritte bleiben
            if ("Dimmer".Equals(device) && wBase.GetData("channels", 0).DataObject is List<DataGridViewRow>)
                foreach (DataGridViewRow row in (List<DataGridViewRow>)wBase.GetData("channels", 0).DataObject)
                    Result += "Channel " + row.Cells[0].Value + ": " + row.Cells[1].Value + "\r\n";
            // For example, a run ending with device Scanner and mode 8 bit prints two lines:
            // "Device: Scanner" and "Mode: 8 bit".
            Result += "Mode: " + wBase.GetData("mode", 0).DataObject;
            Console.WriteLine(Result);
            Close();
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // example.xml is read from the executable's folder, and Load throws when that file is
            // absent.
            Application.Run(new ExampleForm(Path.Combine(Application.StartupPath, "example.xml")));
        }
    }
}
