/*
 * Extends the attribute dialog for an OnOff element with a color row and an icon row. It also adds
 * a context menu on the two sequence boxes that fills them from the procedure library. Color and
 * icon are held as text in labelColorVal and labelIconFile, and writeAttributes stores that text
 * as the color and icon attributes, so an empty label removes the attribute. A left double-click
 * picks a value and a right double-click clears it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using DDFCreator.Controls;
using DDFCreator.DDFWindows;
using DDFCreator.OtherWindows;
using DDFCreator.Utils;

namespace DDFCreator.ControlWindows
{
    /// <summary>
    /// Eigenschaftsfenster für ein OnOff-Element: Attribute, Farbe, Icon und die Sequenzen aus der Bibliothek.
    /// </summary>
    public class Eigen_OnOff : AttributeDialog
    {
        private SettingsSaveHelper save;
        public ContextMenu contextMenu;
        /// <summary>
        /// Sequence box last pressed with the mouse; menuLibrary_Click writes the chosen sequence
        /// into it.
        /// </summary>
        private TextBox actualKlickedTextBox;
        private Panel panelColor = new Panel();
        private Label labelColorVal = new Label();
        private PictureBox pictureBoxIcon = new PictureBox();
        private Label labelIconFile = new Label();

        public Eigen_OnOff(OnOff newControl, XMLUtil newDDF, SettingsSaveHelper newSave, MultiLanguageHelper newLanguage)
            : base(newControl.getXmlNode(), newDDF, newLanguage, "onoffPropertiesHeadline",
                new string[] { "caption", "name", "action", "channel", "onvalue", "offvalue", "onsequence", "offsequence", "top", "left", "width", "height" },
                new string[] { "top", "left" },
                new string[] { "channel", "onvalue", "offvalue", "top", "left", "width", "height" })
        {
            save = newSave;

            // Sequenzen aus der Bibliothek über das Kontextmenü
            contextMenu = new ContextMenu(new MenuItem[] { new MenuItem("menuLibrary", new EventHandler(menuLibrary_Click)) });
            foreach (string sequence in new string[] { "onsequence", "offsequence" })
            {
                textBoxes[sequence].ContextMenu = contextMenu;
                // MouseDown fires before the context menu opens, so it records which of the two
                // boxes the menu belongs to.
                textBoxes[sequence].MouseDown += new MouseEventHandler(textBoxSequence_MouseDown);
            }

            panelColor.Name = "panelColor";
            panelColor.Size = new Size(24, 17);
            panelColor.BorderStyle = BorderStyle.FixedSingle;
            panelColor.MouseDoubleClick += new MouseEventHandler(panelColor_MouseDoubleClick);
            addRow("color", panelColor);
            // Placed from panelColor only after addRow has positioned it: x = 120 + 24 + 8 = 152.
            labelColorVal.Location = new Point(panelColor.Right + 8, panelColor.Top + 2);
            labelColorVal.AutoSize = true;
            Controls.Add(labelColorVal);
            if (node.Attributes["color"] != null)
            {
                try
                {
                    string color = node.Attributes["color"].InnerText;
                    // Reads "#rrggbb" as three hex pairs, e.g. "#FF8000" gives 255, 128, 0. A
                    // shorter or non-hex string throws, is logged and leaves the label empty, so
                    // OK then removes the color attribute.
                    panelColor.BackColor = Color.FromArgb(Convert.ToInt32(color.Substring(1, 2), 16),
                        Convert.ToInt32(color.Substring(3, 2), 16), Convert.ToInt32(color.Substring(5, 2), 16));
                    labelColorVal.Text = color;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Eigen_OnOff, Farbe: " + ex.Message);
                }
            }

            pictureBoxIcon.Name = "pictureBoxIcon";
            pictureBoxIcon.Size = new Size(32, 32);
            pictureBoxIcon.BorderStyle = BorderStyle.FixedSingle;
            pictureBoxIcon.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBoxIcon.MouseDoubleClick += new MouseEventHandler(pictureBoxIcon_MouseDoubleClick);
            addRow("icon", pictureBoxIcon);
            // The 32-pixel box makes this row 38 high, and the file name label is shifted 8 pixels
            // down beside it.
            labelIconFile.Location = new Point(pictureBoxIcon.Right + 8, pictureBoxIcon.Top + 8);
            labelIconFile.AutoSize = true;
            Controls.Add(labelIconFile);
            if (node.Attributes["icon"] != null)
            {
                // The preview uses the image the OnOff control already holds instead of loading
                // the file again.
                pictureBoxIcon.Image = newControl.Image;
                labelIconFile.Text = node.Attributes["icon"].InnerText;
            }
        }

        protected override void writeAttributes()
        {
            // Color and icon are not in the text box list, so they are written here from the label
            // texts.
            base.writeAttributes();
            fillAttribute("color", labelColorVal.Text);
            fillAttribute("icon", labelIconFile.Text);
        }

        private void textBoxSequence_MouseDown(object sender, MouseEventArgs e)
        {
            actualKlickedTextBox = (TextBox)sender;
        }

        private void menuLibrary_Click(object sender, EventArgs e)
        {
            // A menu opened from the keyboard before any mouse press leaves no box recorded, and
            // the click then does nothing.
            if (actualKlickedTextBox == null)
                return;
            // The library file code.xcq must be in the application's start folder; otherwise only
            // an error box appears.
            if (System.IO.File.Exists(Application.StartupPath + "\\code.xcq"))
            {
                DDF_ProcedureLibrary dialog = new DDF_ProcedureLibrary("sequence", language.LanguageName);
                language.TranslateAllControlls(dialog, dialog.toolTip1);
                dialog.ShowDialog();
                // The choice is read before the dialog is disposed. A null choice leaves the box
                // unchanged.
                XmlNode chosen = dialog.getChosenProcedure();
                dialog.Dispose();
                if (chosen != null)
                    actualKlickedTextBox.Text = chosen.InnerText;
            }
            else
                MessageBox.Show(language.GetTranslation("messageBoxProcedures_xcqNotFound"),
                    language.GetTranslation("messageBoxFileNotFound"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }

        /// <summary>
        /// Links: Farbe wählen, rechts: Farbe entfernen.
        /// </summary>
        private void panelColor_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ColorDialog dialog = new ColorDialog();
                dialog.FullOpen = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    panelColor.BackColor = dialog.Color;
                    // Stores the picked color as lowercase hex, e.g. R 255, G 128, B 0 gives
                    // "#ff8000".
                    labelColorVal.Text = "#" + dialog.Color.R.ToString("x2") + dialog.Color.G.ToString("x2") + dialog.Color.B.ToString("x2");
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                labelColorVal.Text = "";
                // Clearing sets the swatch back to the form's own background and empties the
                // label, so OK removes the color attribute.
                panelColor.BackColor = BackColor;
            }
        }

        /// <summary>
        /// Links: Icon wählen, rechts: Icon entfernen.
        /// </summary>
        private void pictureBoxIcon_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                PictureDialog dialog = new PictureDialog(ElementUtil.cdDotDot(save.GetSetting("imageFolderPath")) + "\\Icons",
                    labelIconFile.Text, save, language);
                language.TranslateAllControlls(dialog);
                // The && skips ShowDialog when the icon folder was not found. Image and file name
                // change only when the dialog returns OK.
                if (dialog.FolderFound && dialog.ShowDialog() == DialogResult.OK)
                {
                    pictureBoxIcon.Image = dialog.Image;
                    labelIconFile.Text = dialog.FileName;
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                labelIconFile.Text = "";
                pictureBoxIcon.Image = null;
            }
        }
    }
}
