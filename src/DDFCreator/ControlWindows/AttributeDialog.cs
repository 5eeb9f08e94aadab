/*
 * Builds a property dialog at run time. The constructor adds one label and text box row per
 * attribute name, filled from the XML node, and subclass constructors can append more rows before
 * the form loads. On Load the OK and cancel buttons are placed below the last row. OK runs
 * checkInput, which subclasses extend, and then writeAttributes, which copies every box into the
 * node and removes attributes whose box is empty; after that it refreshes the DDF and marks it
 * changed. A failed check shows a translated warning and leaves the node untouched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DDFCreator.Utils;

namespace DDFCreator.ControlWindows
{
    /// <summary>
    /// Eigenschaftsfenster mit einer Zeile (Beschriftung und Textbox) je Attribut eines Elements.
    /// OK prüft die Eingaben und schreibt sie in die DDF.
    /// </summary>
    public class AttributeDialog : Form
    {
        protected XmlNode node;
        protected XMLUtil ddf;
        protected MultiLanguageHelper language;
        public ToolTip toolTip1;
        /// <summary>
        /// Maps each attribute name to its text box. checkInput looks boxes up here, so every name
        /// in the required and integer lists must also be in the attribute list, or the lookup
        /// throws.
        /// </summary>
        protected Dictionary<string, TextBox> textBoxes = new Dictionary<string, TextBox>();
        private string[] required;
        private string[] integers;
        private IContainer components;

        /// <summary>
        /// Oberkante der nächsten Zeile.
        /// </summary>
        protected int nextTop = 12;

        public AttributeDialog(XmlNode newNode, XMLUtil newDDF, MultiLanguageHelper newLanguage, string headline,
            string[] attributes, string[] requiredAttributes, string[] integerAttributes)
        {
            node = newNode;
            ddf = newDDF;
            language = newLanguage;
            required = requiredAttributes;
            integers = integerAttributes;

            components = new Container();
            toolTip1 = new ToolTip(components);
            foreach (string attribute in attributes)
            {
                TextBox box = new TextBox();
                // The control name is "textBox" plus the attribute with its first letter
                // upper-cased, e.g. "channel1" gives "textBoxChannel1".
                box.Name = "textBox" + Char.ToUpper(attribute[0]) + attribute.Substring(1);
                if (node.Attributes[attribute] != null)
                    box.Text = node.Attributes[attribute].InnerText;
                textBoxes.Add(attribute, box);
                addRow(attribute, box);
            }
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            Text = headline;
            Load += new EventHandler(AttributeDialog_Load);
        }

        /// <summary>
        /// Fügt eine Zeile mit Beschriftung (Schlüssel der Sprachdatei) und Control an.
        /// </summary>
        protected void addRow(string caption, Control control)
        {
            Label label = new Label();
            label.Text = caption;
            label.Location = new Point(12, nextTop + 3);
            label.Size = new Size(100, 16);
            control.Location = new Point(120, nextTop);
            if (control is TextBox)
                control.Width = 150;
            Controls.Add(label);
            Controls.Add(control);
            // Rows are at least 26 pixels apart; a taller control adds its height plus 6, e.g. a
            // 32-pixel picture box advances nextTop by 38.
            nextTop += Math.Max(26, control.Height + 6);
        }

        /// <summary>
        /// The buttons are added on Load, not in the constructor, so they sit below rows that
        /// subclass constructors append after the base constructor returns. The client width of 282
        /// is the shared right edge at 270 of the 150-wide text boxes and the cancel button, plus a
        /// 12-pixel margin.
        /// </summary>
        private void AttributeDialog_Load(object sender, EventArgs e)
        {
            Button buttonOK = new Button();
            Button buttonAbbrechen = new Button();
            buttonOK.Name = "buttonOK";
            buttonOK.Text = language.GetTranslation("controlOK");
            buttonOK.Location = new Point(12, nextTop + 8);
            buttonOK.Size = new Size(120, 32);
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonAbbrechen.Name = "buttonAbbrechen";
            buttonAbbrechen.Text = language.GetTranslation("controlCancel");
            buttonAbbrechen.Location = new Point(150, nextTop + 8);
            buttonAbbrechen.Size = new Size(120, 32);
            buttonAbbrechen.DialogResult = DialogResult.Cancel;
            buttonAbbrechen.Click += new EventHandler(buttonAbbrechen_Click);
            Controls.Add(buttonOK);
            Controls.Add(buttonAbbrechen);
            // Lets the Escape key trigger the cancel button.
            CancelButton = buttonAbbrechen;
            ClientSize = new Size(282, nextTop + 52);
        }

        /// <summary>
        /// Prüft die Eingaben: Pflichtfelder gefüllt, Zahlen ganzzahlig, Kanäle vorhanden.
        /// </summary>
        protected virtual bool checkInput()
        {
            // Checks run in a fixed order and stop at the first failure: first the required
            // fields, then parsing, sign and channel range for each integer field.
            foreach (string attribute in required)
            {
                if (textBoxes[attribute].Text.Equals(""))
                    return error("messagBoxNeededFields");
            }
            foreach (string attribute in integers)
            {
                string text = textBoxes[attribute].Text;
                // An empty integer field passes here; only the required list decides whether it
                // may be empty.
                if (text.Equals(""))
                    continue;
                int number;
                if (!Int32.TryParse(text, out number))
                    return error("messageBoxCorrectNumbers");
                if (number < 0)
                    return error("messageBoxInputSmallerThan0");
                // Names starting with "channel" are capped by ddf.AvailableChannels: with 512
                // available, "512" passes and "513" fails, while "-1" was already rejected above.
                if (attribute.StartsWith("channel") && number > ddf.AvailableChannels)
                    return error("messageBoxChosenChannelWrong");
            }
            return true;
        }

        protected bool error(string key)
        {
            MessageBox.Show(language.GetTranslation(key), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        /// <summary>
        /// Setzt, ändert oder löscht (leerer Text) ein Attribut.
        /// </summary>
        protected void fillAttribute(string attribute, string innerText)
        {
            // An empty text removes the attribute, so clearing a box deletes it from the node on
            // OK. Otherwise a missing attribute is first created through ddf.getNewAttribute and
            // then overwritten.
            if (innerText.Equals(""))
            {
                if (node.Attributes[attribute] != null)
                    node.Attributes.RemoveNamedItem(attribute);
                return;
            }
            if (node.Attributes[attribute] == null)
                node.Attributes.Append(ddf.getNewAttribute(attribute));
            node.Attributes[attribute].InnerText = innerText;
        }

        protected virtual void writeAttributes()
        {
            foreach (KeyValuePair<string, TextBox> box in textBoxes)
                fillAttribute(box.Key, box.Value.Text);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Nothing is written unless every check passes, and on failure the dialog stays open.
            if (checkInput())
            {
                writeAttributes();
                ddf.refresh();
                ddf.isChanged = true;
                Close();
            }
        }

        private void buttonAbbrechen_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Disposing components also disposes toolTip1, which was created inside that
            // container.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
