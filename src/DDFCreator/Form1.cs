/*
 * Main MDI window that opens DDF files into DDFForm children and routes the main menu, the shared
 * context menu and two timers to whichever DDF window is active. The settings and language helpers
 * are created once and handed to every child and dialog. Menus are built with translation keys as
 * text and translated after InitializeComponent. Opening or closing a child leads through
 * checkAllMDIClosed to enableDocumentMenus, which enables the document-dependent entries only
 * while a visible DDF window exists. The Add entries build new XML nodes from the checker's
 * defaults and append them to the document, which then refreshes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using DDFCreator.Controls;
using DDFCreator.DDFOnline;
using DDFCreator.DDFWindows;
using DDFCreator.HelpClass;
using DDFCreator.OtherWindows;
using DDFCreator.Utils;

namespace DDFCreator
{
    /// <summary>
    /// Hauptfenster: MDI-Container der DDF-Fenster mit Hauptmenü, gemeinsamem Kontextmenü und Statusleiste.
    /// </summary>
    public class Form1 : Form
    {
        /// <summary>
        /// Settings store; its "usedLanguageFile" entry picks the translation file, and its Exit
        /// runs when the program closes.
        /// </summary>
        private SettingsSaveHelper save;
        private MultiLanguageHelper language;

        /// <summary>
        /// Context menu shared by all DDF windows; its entries are public so the children can
        /// enable or disable them.
        /// </summary>
        public ContextMenu mainContextMenu;
        public MenuItem menuBack;
        public MenuItem menuCut;
        public MenuItem menuCopy;
        public MenuItem menuPaste;
        public MenuItem menuDelete;
        public MenuItem menuProperties;
        public MenuItem menuAdd;
        public MenuItem menuAddOption;
        public MenuItem menuAddSlider;
        /// <summary>
        /// One Add entry per element type, in the order of the elements array; the Tag of each
        /// holds the XML element name.
        /// </summary>
        private List<MenuItem> addMenus = new List<MenuItem>();

        public StatusBar statusBar;
        public StatusBarPanel statusBarPanelKey;
        public StatusBarPanel statusBarPanelSTRG;
        /// <summary>
        /// Both timers are one-shot: each tick handler disables its own timer before doing its
        /// work.
        /// </summary>
        public Timer timerDDFScale;
        public Timer timerKeyMove;
        public ToolTip toolTip1;

        private MenuStrip menuStrip;
        private ToolStripMenuItem menuFile, menuEdit, menuDDF, menuHelp;
        /// <summary>
        /// Save, Save As, Close, Upload and the Edit, DDF and Help menus, enabled together only
        /// while a DDF window is open.
        /// </summary>
        private ToolStripMenuItem[] documentMenus;
        private IContainer components;

        // Stelle des Rechtsklicks, an der das Kontextmenü aufging
        private System.Drawing.Point contextMenuPoint;

        // Letzter Klick für checkDoubleClick
        private object lastClickSender = null;
        private DateTime lastClickTime = DateTime.MinValue;

        public Form1()
        {
            save = new SettingsSaveHelper();
            // The translation file named in the settings is loaded before any control exists.
            language = new MultiLanguageHelper(save.GetSetting("usedLanguageFile"));

            // Translation runs after InitializeComponent because every menu and the title are
            // created with translation keys as text.
            InitializeComponent();

            language.TranslateMainMenu(menuStrip, toolTip1);
            language.TranslateContextMenu(mainContextMenu);
            Text = language.GetTranslation(Text);

            // No children exist yet, so this disables the document menus; the handle is not
            // created yet, so it runs at once.
            checkAllMDIClosed();
        }

        public SettingsSaveHelper Save
        {
            get { return save; }
        }

        public MultiLanguageHelper Language
        {
            get { return language; }
        }

        /// <summary>
        /// Builds the context menu, main menu, status bar and timers. Click handlers are shared, so
        /// the Edit entries of both menus run the same code. documentMenus takes File entries by
        /// position (2, 3, 4 and 6, skipping the separator at 5), so inserting a File entry shifts
        /// these indices.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip1 = new ToolTip(components);

            // Kontextmenü der DDF-Fenster
            menuBack = new MenuItem("menuBack", new EventHandler(menuBack_Click));
            menuCut = new MenuItem("menuCut", new EventHandler(menuCut_Click));
            menuCopy = new MenuItem("menuCopy", new EventHandler(menuCopy_Click));
            menuPaste = new MenuItem("menuPaste", new EventHandler(menuPaste_Click));
            menuDelete = new MenuItem("menuDelete", new EventHandler(menuDelete_Click));
            menuProperties = new MenuItem("menuProperties", new EventHandler(menuProperties_Click));
            menuAdd = new MenuItem("menuAdd");
            // Die Hilfe (OnlineHelpUtil.helpShowAdd) führt den Zeiger über den vierten Eintrag zum zweiten Eintrag von "Einfügen"
            string[] elements = { "position", "slider", "deviceimage", "devicename", "deviceadress", "label", "dropdown",
                                  "options", "option", "onoff", "command", "line", "colorpicker" };
            foreach (string element in elements)
            {
                MenuItem item = new MenuItem("menuAdd_" + element, new EventHandler(menuAddElement_Click));
                item.Tag = element;
                addMenus.Add(item);
                menuAdd.MenuItems.Add(item);
            }
            menuAddSlider = addMenus[1];
            menuAddOption = addMenus[8];
            mainContextMenu = new ContextMenu(new MenuItem[] { menuCut, menuCopy, menuPaste, menuAdd, menuDelete,
                menuProperties, new MenuItem("-"), menuBack });
            mainContextMenu.Popup += new EventHandler(mainContextMenu_Popup);

            // Hauptmenü
            menuStrip = new MenuStrip();
            menuFile = newItem("menuFile", null, Keys.None, null);
            menuFile.DropDownItems.AddRange(new ToolStripItem[] {
                newItem("menuNew", Properties.Resources.newToolStripMenuItem_Image, Keys.Control | Keys.N, menuNew_Click),
                newItem("menuOpen", Properties.Resources.openToolStripMenuItem_Image, Keys.Control | Keys.O, menuOpen_Click),
                newItem("menuSave", Properties.Resources.saveToolStripMenuItem_Image, Keys.Control | Keys.S, menuSave_Click),
                newItem("menuSaveAs", Properties.Resources.saveAsToolStripMenuItem_Image, Keys.None, menuSaveAs_Click),
                newItem("menuClose", Properties.Resources.closeToolStripMenuItem_Image, Keys.None, menuClose_Click),
                new ToolStripSeparator(),
                newItem("menuUpload", Properties.Resources.uploadToolStripMenuItem_Image, Keys.None, menuUpload_Click),
                newItem("menuDownload", Properties.Resources.downloadToolStripMenuItem_Image, Keys.None, menuDownload_Click),
                new ToolStripSeparator(),
                newItem("menuExit", Properties.Resources.exitToolStripMenuItem_Image, Keys.None, menuExit_Click) });
            menuEdit = newItem("menuEdit", null, Keys.None, null);
            menuEdit.DropDownItems.AddRange(new ToolStripItem[] {
                newItem("menuBack", Properties.Resources.undo, Keys.None, menuBack_Click),
                newItem("menuCut", Properties.Resources.cut, Keys.None, menuCut_Click),
                newItem("menuCopy", Properties.Resources.copy, Keys.None, menuCopy_Click),
                newItem("menuPaste", Properties.Resources.paste, Keys.None, menuPaste_Click),
                newItem("menuDelete", Properties.Resources.delete, Keys.None, menuDelete_Click) });
            menuDDF = newItem("menuDDF", null, Keys.None, null);
            menuDDF.DropDownItems.AddRange(new ToolStripItem[] {
                newItem("menuInformation", Properties.Resources.informationToolStripMenuItem_Image, Keys.None, menuInformation_Click),
                newItem("menuChannels", null, Keys.None, menuChannels_Click),
                newItem("menuCode", null, Keys.None, menuCode_Click),
                newItem("menuLayout", null, Keys.None, menuLayout_Click),
                newItem("menuDDFHelp", null, Keys.None, menuDDFHelp_Click) });
            ToolStripMenuItem menuSettings = newItem("menuSettings", Properties.Resources.preferences, Keys.None, menuSettings_Click);
            menuHelp = newItem("menuHelp", null, Keys.None, null);
            menuHelp.DropDownItems.Add(newItem("menuHelpAdd", null, Keys.None, menuHelpAdd_Click));
            menuStrip.Items.AddRange(new ToolStripItem[] { menuFile, menuEdit, menuDDF, menuSettings, menuHelp });
            // Einträge, die ein geöffnetes DDF-Fenster brauchen
            documentMenus = new ToolStripMenuItem[] { (ToolStripMenuItem)menuFile.DropDownItems[2],
                (ToolStripMenuItem)menuFile.DropDownItems[3], (ToolStripMenuItem)menuFile.DropDownItems[4],
                (ToolStripMenuItem)menuFile.DropDownItems[6], menuEdit, menuDDF, menuHelp };

            // Statusleiste
            statusBar = new StatusBar();
            statusBarPanelKey = new StatusBarPanel();
            statusBarPanelSTRG = new StatusBarPanel();
            statusBarPanelKey.AutoSize = StatusBarPanelAutoSize.Spring;
            statusBarPanelSTRG.AutoSize = StatusBarPanelAutoSize.Contents;
            statusBar.Panels.AddRange(new StatusBarPanel[] { statusBarPanelKey, statusBarPanelSTRG });
            statusBar.ShowPanels = true;

            timerDDFScale = new Timer(components);
            timerDDFScale.Interval = 500;
            timerDDFScale.Tick += new EventHandler(timerDDFScale_Tick);
            timerKeyMove = new Timer(components);
            timerKeyMove.Interval = 500;
            timerKeyMove.Tick += new EventHandler(timerKeyMove_Tick);

            IsMdiContainer = true;
            MainMenuStrip = menuStrip;
            Controls.Add(statusBar);
            Controls.Add(menuStrip);
            ClientSize = new System.Drawing.Size(800, 600);
            Name = "Form1";
            Text = "mainFormHeadline";
            Closing += new CancelEventHandler(Form1_Closing);
        }

        /// <summary>
        /// Name and Text both get the translation key; Keys.None leaves the entry without a
        /// shortcut.
        /// </summary>
        private ToolStripMenuItem newItem(string text, System.Drawing.Image image, Keys keys, EventHandler click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text, image, click);
            item.Name = text;
            item.ShortcutKeys = keys;
            return item;
        }

        /// <summary>
        /// Das aktive DDF-Fenster oder null.
        /// </summary>
        public DDFForm ActiveDDF
        {
            // Null when no child is active or the active child is not a DDFForm.
            get { return ActiveMdiChild as DDFForm; }
        }

        #region Menüsteuerung
        /// <summary>
        /// Unknown menu names are ignored.
        /// </summary>
        public void SetEnableMenu(string menu, bool enable)
        {
            switch (menu)
            {
                case "delete": menuDelete.Enabled = enable; break;
                case "properties": menuProperties.Enabled = enable; break;
                case "add": menuAdd.Enabled = enable; break;
            }
        }

        /// <summary>
        /// Schaltet alle Einfügen-Einträge außer "Option" auf enable, "Option" auf das Gegenteil.
        /// </summary>
        public void setAllAddMenuesButOptions(bool enable)
        {
            // Example: with enable true, every Add entry is on except Option; with false, only
            // Option is on.
            foreach (MenuItem item in addMenus)
                item.Enabled = (item == menuAddOption) ? !enable : enable;
        }

        /// <summary>
        /// Ist dieser Klick der zweite Klick eines Doppelklicks auf dasselbe Control?
        /// </summary>
        public bool checkDoubleClick(object sender)
        {
            DateTime now = DateTime.Now;
            // Two clicks count as a double click when they come from the same sender within the
            // system double-click time.
            bool doubleClick = sender == lastClickSender && (now - lastClickTime).TotalMilliseconds <= SystemInformation.DoubleClickTime;
            // Forgetting the sender after a double click keeps a third quick click from counting
            // as another double click.
            lastClickSender = doubleClick ? null : sender;
            lastClickTime = now;
            return doubleClick;
        }

        /// <summary>
        /// Wird beim Schließen eines DDF-Fensters aufgerufen; ohne DDF-Fenster werden die Menüs gesperrt.
        /// </summary>
        public void checkAllMDIClosed()
        {
            // Das schließende Fenster ist erst nach seinem Closing-Ereignis entfernt
            if (IsHandleCreated)
                BeginInvoke(new MethodInvoker(enableDocumentMenus));
            else
                enableDocumentMenus();
        }

        /// <summary>
        /// Counts visible, undisposed DDF children, so a hidden half-built window from openDDF does
        /// not count.
        /// </summary>
        private void enableDocumentMenus()
        {
            int open = 0;
            foreach (Form child in MdiChildren)
                if (child is DDFForm && child.Visible && !child.IsDisposed)
                    open++;
            foreach (ToolStripMenuItem item in documentMenus)
                item.Enabled = open > 0;
            // With no DDF window left, both status panels are cleared.
            if (open == 0)
                statusBarPanelKey.Text = statusBarPanelSTRG.Text = "";
        }

        /// <summary>
        /// Shows the undo count in the Back entry, e.g. the translated word followed by "(3)" when
        /// three backups exist; menuBack_Click calls it again after each undo.
        /// </summary>
        public void DDFForm_GotFocus(object sender, EventArgs e)
        {
            DDFForm form = sender as DDFForm;
            if (form != null)
                menuBack.Text = language.GetTranslation("menuBack") + " (" + form.Ddf.getBackUpTableCount() + ")";
        }
        #endregion

        #region Datei
        /// <summary>
        /// Öffnet eine DDF in einem neuen Fenster; eine fehlerhafte oder nicht darstellbare Datei öffnet kein Fenster.
        /// </summary>
        public DDFForm openDDF(string fileName)
        {
            DDFForm form = null;
            try
            {
                form = new DDFForm(this, save, language, fileName);
            }
            catch (Exception e)
            {
                // Das halb aufgebaute Fenster ist schon MDI-Kind, aber noch unsichtbar
                foreach (Form child in MdiChildren)
                    if (!child.Visible)
                        child.Dispose();
                MessageBox.Show(e.Message, language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // A form that was built but reports isValid false is disposed, so callers get null for
            // both kinds of failure.
            if (!form.isValid)
            {
                form.Dispose();
                form = null;
            }
            // Also runs when the file proved invalid, so the menus match the windows left open.
            checkAllMDIClosed();
            return form;
        }

        private void menuNew_Click(object sender, EventArgs e)
        {
            // New opens the template newDDF.xcq from the program folder like any other file.
            openDDF(Application.StartupPath + "\\newDDF.xcq");
        }

        private void menuOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "DDF Files (*.XML;*.ZIP)|*.xml;*.zip";
            dialog.Title = language.GetTranslation("openFileDialogHeadline");
            dialog.Multiselect = true;
            // Each selected file opens in its own window; openDDF reports failures per file.
            if (dialog.ShowDialog() == DialogResult.OK)
                foreach (string file in dialog.FileNames)
                    openDDF(file);
        }

        private void menuSave_Click(object sender, EventArgs e)
        {
            DDFForm form = ActiveDDF;
            if (form == null)
                return;
            // When canUpload is false, saving goes through the Save As dialog instead.
            if (!form.canUpload)
                menuSaveAs_Click(sender, e);
            else if (!form.saveFile())
                showSaveError();
        }

        private void menuSaveAs_Click(object sender, EventArgs e)
        {
            DDFForm form = ActiveDDF;
            if (form == null)
                return;
            SaveFileDialog dialog = new SaveFileDialog();
            // The dialog proposes a name that SaveFileName builds from the document.
            dialog.FileName = new SaveFileName(form.Ddf).newFileName;
            dialog.Filter = "DDF ZIP Files (*.ZIP)|*.zip|DDF Files (*.XML)|*.xml";
            dialog.Title = language.GetTranslation("saveFileDialogHeadline");
            dialog.AddExtension = true;
            dialog.DefaultExt = ".zip";
            dialog.RestoreDirectory = true;
            // A cancelled dialog shows no error; only a failed saveFileAs does.
            if (dialog.ShowDialog() == DialogResult.OK && !form.saveFileAs(dialog.FileName))
                showSaveError();
        }

        private void showSaveError()
        {
            MessageBox.Show(language.GetTranslation("messageBoxSaveError"), language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void menuClose_Click(object sender, EventArgs e)
        {
            // Close runs the child's own Closing handling, which can cancel it.
            if (ActiveDDF != null)
                ActiveDDF.Close();
        }

        private void menuExit_Click(object sender, EventArgs e)
        {
            // Closing the main window runs Form1_Closing, which closes each child first.
            Close();
        }

        private void Form1_Closing(object sender, CancelEventArgs e)
        {
            // Jedes DDF-Fenster wird wie mit "Schließen" geschlossen; bricht eines ab, bleibt das Programm offen.
            // Die Closing-Ereignisse der DDF-Fenster sind schon gelaufen: hat eines abgebrochen, wird nicht erneut gefragt
            if (e.Cancel)
                return;
            foreach (Form child in MdiChildren)
            {
                if (child.IsDisposed)
                    continue;
                child.Close();
                // A child still undisposed after Close cancelled its own closing; the whole
                // shutdown is then cancelled and the remaining children stay open.
                if (!child.IsDisposed)
                {
                    e.Cancel = true;
                    return;
                }
            }
            // Reached only when every child has closed.
            save.Exit();
        }

        private void menuUpload_Click(object sender, EventArgs e)
        {
            DDFForm form = ActiveDDF;
            if (form == null)
                return;
            // Upload requires canUpload, no unsaved changes and a valid window; otherwise the user
            // is asked to save first.
            if (!form.canUpload || form.Ddf.isChanged || !form.isValid)
            {
                MessageBox.Show(language.GetTranslation("messageBoxSaveBeforeUpload"), language.GetTranslation("messageBoxInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The upload gets the element paths, the XML document and the element handler of the
            // window.
            new OnlineUtil(save, language).Upload(form.Elem.getPaths(), form.Ddf, form.Elem);
        }

        private void menuDownload_Click(object sender, EventArgs e)
        {
            // Download needs no open window and is not part of documentMenus.
            new OnlineUtil(save, language).ddfeUpdate();
        }
        #endregion

        #region Bearbeiten
        private void menuBack_Click(object sender, EventArgs e)
        {
            DDFForm form = ActiveDDF;
            // Does nothing when there is no backup to restore.
            if (form != null && form.Ddf.getBackUpTableCount() > 0)
            {
                form.Ddf.restoreBack();
                // After restoring, the document is redrawn and the Back entry's counter updated
                // through DDFForm_GotFocus.
                form.Ddf.refresh();
                DDFForm_GotFocus(form, e);
            }
        }

        private void menuCut_Click(object sender, EventArgs e)
        {
            if (ActiveDDF != null)
                ActiveDDF.Elem.Cut();
        }

        private void menuCopy_Click(object sender, EventArgs e)
        {
            if (ActiveDDF != null)
                ActiveDDF.Elem.Copy();
        }

        private void menuPaste_Click(object sender, EventArgs e)
        {
            if (ActiveDDF != null)
                ActiveDDF.Elem.Paste();
        }

        private void menuDelete_Click(object sender, EventArgs e)
        {
            if (ActiveDDF != null)
                ActiveDDF.Elem.normalKeyFunktions(new KeyEventArgs(Keys.Delete));
        }

        private void menuProperties_Click(object sender, EventArgs e)
        {
            DDFForm form = ActiveDDF;
            if (form == null)
                return;
            // Opens the dialog of only the first marked control that has properties.
            foreach (IDDFControl marked in form.Elem.markedControls.Values)
            {
                // Eine Gruppe öffnet wie ein Doppelklick den Dialog der Option, auf die rechts geklickt wurde
                Options options = marked as Options;
                // contextMenuPoint is in screen coordinates, so it is converted to the group's
                // client coordinates before the hit test; a miss gives null and the loop moves on.
                IDDFControl control = options == null ? marked : options.GetChildAtPoint(options.PointToClient(contextMenuPoint)) as IDDFControl;
                if (control != null && control.hasProperties())
                {
                    control.openSettingsMenu(form.Ddf, language, save, false);
                    break;
                }
            }
        }

        private void mainContextMenu_Popup(object sender, EventArgs e)
        {
            // MousePosition is in screen coordinates and is read as the menu opens, so it holds
            // the right-click position.
            contextMenuPoint = MousePosition;
        }

        /// <summary>
        /// Fügt das Element des Menüeintrags an der Stelle des Rechtsklicks ein.
        /// </summary>
        private void menuAddElement_Click(object sender, EventArgs e)
        {
            DDFForm form = ActiveDDF;
            if (form == null)
                return;
            // The element name comes from the Tag set on the entry in InitializeComponent.
            string name = (string)((MenuItem)sender).Tag;
            XMLUtil ddf = form.Ddf;
            // Elements go under the "form" node unless they are options.
            XmlNode parent = ddf.getNode("form");
            int count = 0;
            // Only direct children of the DDF window are counted, so controls inside a group are
            // not.
            foreach (Control c in form.Controls)
            {
                IDDFControl control = c as IDDFControl;
                if (control != null && control.getXmlNode().Name.Equals(name))
                {
                    count++;
                    // A negative maxCountInDDF means no limit. Example: with a limit of 1 and one
                    // such element present, count reaches 1 and the insert is refused.
                    if (control.maxCountInDDF() >= 0 && count >= control.maxCountInDDF())
                    {
                        MessageBox.Show(language.GetTranslation("messageBoxMaxCount"), language.GetTranslation("messageBoxInformation"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
            }
            // The document's MouseLeft and MouseTop give the insert position.
            XmlNode node = newElement(ddf, name, ddf.MouseLeft, ddf.MouseTop);
            if (name.Equals("option"))
            {
                // Eine neue Option kommt unter die letzte Option der rechts angeklickten Gruppe
                parent = null;
                // The last marked Option or Options control decides the group; with neither
                // marked, the new node is dropped and nothing changes.
                foreach (IDDFControl control in form.Elem.markedControls.Values)
                    if (control is Option)
                        parent = control.getXmlNode().ParentNode;
                    else if (control is Options)
                        parent = control.getXmlNode();
                if (parent == null)
                    return;
                int top = 0;
                // Example: options at top 0 and 20 put the new one at 40; an empty group gives 0.
                foreach (XmlNode option in parent.ChildNodes)
                    if (option.Attributes != null && option.Attributes["top"] != null)
                        top = Math.Max(top, Convert.ToInt32(option.Attributes["top"].InnerText) + 20);
                node.Attributes["top"].InnerText = top.ToString();
                node.Attributes["left"].InnerText = "0";
            }
            else if (name.Equals("dropdown"))
                node.AppendChild(newElement(ddf, "item", 0, 0));
            else if (name.Equals("options"))
                node.AppendChild(newElement(ddf, "option", 0, 0));
            // A new dropdown or options node already carries one item or option child when it is
            // appended.
            parent.AppendChild(node);
            // Marks the document unsaved and redraws it so the new control appears.
            ddf.isChanged = true;
            ddf.refresh();
        }

        /// <summary>
        /// Neues Element mit den Standardwerten der Prüfung an der Stelle left/top.
        /// </summary>
        private static XmlNode newElement(XMLUtil ddf, string name, int left, int top)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            // The defaults dictionary is built on first use.
            if (CheckAttribute.defaultDict == null)
                CheckAttribute.buildDictionary();
            // Element types without defaults start with only the position attributes set below.
            if (CheckAttribute.defaultDict.ContainsKey(name))
                foreach (KeyValuePair<string, string> value in CheckAttribute.defaultDict[name])
                    values[value.Key] = value.Value;
            if (name.Equals("line"))
            {
                values["x1"] = values["x2"] = left.ToString();
                values["y1"] = values["y2"] = top.ToString();
                values["x2"] = (left + 100).ToString();
            }
            else if (!name.Equals("item"))
            {
                // An item gets no position; every other element gets top and left, overriding any
                // defaults.
                values["top"] = top.ToString();
                values["left"] = left.ToString();
            }
            // The three colorpicker channels start at "0", overriding any defaults.
            if (name.Equals("colorpicker"))
                values["channel1"] = values["channel2"] = values["channel3"] = "0";
            // Node and attributes are created through the document, so the node belongs to it and
            // can be appended there.
            XmlNode node = ddf.getNewNode(name);
            foreach (KeyValuePair<string, string> value in values)
            {
                XmlAttribute attribute = ddf.getNewAttribute(value.Key);
                attribute.InnerText = value.Value;
                node.Attributes.Append(attribute);
            }
            return node;
        }
        #endregion

        #region DDF und Einstellungen
        private void showDialog(Form dialog, ToolTip toolTip)
        {
            // Every dialog is translated before it is shown, then shown modal over this window and
            // disposed after it closes.
            language.TranslateAllControlls(dialog, toolTip);
            dialog.ShowDialog(this);
            dialog.Dispose();
        }

        private void menuInformation_Click(object sender, EventArgs e)
        {
            // Reached only through the DDF menu, which stays disabled while no DDF window is open.
            DDF_Informationen dialog = new DDF_Informationen(ActiveDDF.Ddf, language);
            showDialog(dialog, dialog.toolTip1);
        }

        private void menuChannels_Click(object sender, EventArgs e)
        {
            DDF_Channels dialog = new DDF_Channels(ActiveDDF.Ddf, language);
            showDialog(dialog, dialog.toolTip1);
        }

        private void menuCode_Click(object sender, EventArgs e)
        {
            DDF_Code dialog = new DDF_Code(ActiveDDF.Ddf, language);
            // The code dialog's own context menu also needs translating.
            language.TranslateContextMenu(dialog.contextMenu);
            showDialog(dialog, dialog.toolTip1);
        }

        private void menuLayout_Click(object sender, EventArgs e)
        {
            DDF_Layout dialog = new DDF_Layout(ActiveDDF.Ddf, language);
            showDialog(dialog, dialog.toolTip1);
        }

        private void menuDDFHelp_Click(object sender, EventArgs e)
        {
            DDF_Help dialog = new DDF_Help(ActiveDDF.Ddf);
            showDialog(dialog, dialog.toolTip1);
        }

        private void menuSettings_Click(object sender, EventArgs e)
        {
            DDF_Settings dialog = new DDF_Settings(save, Application.StartupPath, language);
            showDialog(dialog, dialog.toolTip1);
            // Children are redrawn so that changed settings show at once.
            foreach (Form child in MdiChildren)
                child.Invalidate();
        }

        private void menuHelpAdd_Click(object sender, EventArgs e)
        {
            if (ActiveDDF != null)
                new OnlineHelpUtil(this, save, language).helpShowAdd(ActiveDDF);
        }
        #endregion

        #region Timer
        /// <summary>
        /// Übernimmt die Größe der DDF-Fenster, deren Größe geändert wurde.
        /// </summary>
        private void timerDDFScale_Tick(object sender, EventArgs e)
        {
            // Stops itself, so each start gives a single tick 500 ms later.
            timerDDFScale.Enabled = false;
            foreach (Form child in MdiChildren)
            {
                DDFForm form = child as DDFForm;
                // A cHeightStart of -1 marks windows without a pending size change.
                if (form != null && form.cHeightStart != -1)
                    form.acceptScale();
            }
        }

        /// <summary>
        /// Übernimmt die Position der mit den Pfeiltasten verschobenen Controls.
        /// </summary>
        private void timerKeyMove_Tick(object sender, EventArgs e)
        {
            timerKeyMove.Enabled = false;
            if (ActiveDDF != null)
                ActiveDDF.Elem.acceptPositionHandler();
        }
        #endregion
    }
}
