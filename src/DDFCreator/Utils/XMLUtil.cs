/*
 * Holds the loaded device document and writes edits made in the designer back into its XML.
 * Loading replaces the document only after it has parsed and its root is named device, and then it
 * resets the undo table and the changed flag. Saving writes either a plain XML file or goes
 * through the zip helper. Each accept, delete and paste method stores a snapshot in the BackupUtil
 * before touching a node and then sets isChanged, and restoreBack undoes the newest step.
 * setElementUtil must be called before loading or saving, because both use the element helper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DDFCreator.Controls;
using DDFCreator.HelpClass;
using DDFCreator.OtherWindows;

namespace DDFCreator.Utils
{
    /// <summary>
    /// Hält das XML-Dokument einer DDF. Alle Änderungen an der Darstellung werden hier in die
    /// DDF zurückgeschrieben und für das Rückgängigmachen aufgezeichnet.
    /// </summary>
    public class XMLUtil
    {
        public SettingsSaveHelper save;
        public DDFZipUtil zipUtil;
        private MultiLanguageHelper language;
        private ElementUtil elem;
        private XmlDocument ddf = new XmlDocument();
        private BackupUtil backup = new BackupUtil();
        private MenuItem backButton;
        /// <summary>
        /// This stays -1 until checkAvailableChannels runs.
        /// </summary>
        private int availableChannels = -1;

        /// <summary>
        /// Wurde die DDF seit dem letzten Speichern geändert?
        /// </summary>
        public bool isChanged = false;

        // Punkt des letzten Rechtsklicks in das Formular, dort werden neue Controls eingefügt
        public int MouseLeft = 0;
        public int MouseTop = 0;
        /// <summary>
        /// When true, the next addNodeArray moves the pasted controls to MouseLeft and MouseTop,
        /// then clears the flag.
        /// </summary>
        public bool inDDF = false;

        public XMLUtil(SettingsSaveHelper newSave, MultiLanguageHelper newLanguage, DDFForm newForm)
        {
            save = newSave;
            language = newLanguage;
            zipUtil = new DDFZipUtil(this, save);
        }

        public void setElementUtil(ElementUtil newElem)
        {
            elem = newElem;
            zipUtil.setElementUtil(newElem);
        }

        public void setBackButton(MenuItem newBackButton)
        {
            backButton = newBackButton;
        }

        #region Laden und Speichern
        /// <summary>
        /// Lädt eine DDF aus einer XML- oder ZIP-Datei.
        /// </summary>
        public void loadDDF(PathElement path)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            doc.XmlResolver = null;
            try
            {
                // Zip state is cleared before anything is read, so it is reset even when this load
                // fails.
                zipUtil.reset();
                if (path.isZIP)
                {
                    zipUtil.loadZipFile(path.getFileName());
                    if (!zipUtil.zipLoaded)
                        throw new Exception(language.GetTranslation("messageBoxZipNoDDF"));
                    Stream s = zipUtil.getXMLStream();
                    doc.Load(s);
                    s.Close();
                }
                else
                {
                    doc.Load(path.getFileName());
                }
            }
            catch (Exception e)
            {
                // Any read or parse error is rethrown with the translated message, the file name
                // and the original message, each on its own line.
                throw new Exception(language.GetTranslation("messageBoxLoadError") + "\n" + path.getFileName() + "\n\n" + e.Message);
            }
            if (doc.DocumentElement == null || !doc.DocumentElement.Name.Equals("device"))
                throw new Exception(language.GetTranslation("messageBoxNoDDF") + "\n" + path.getFileName());

            // The document, the undo table and the path list are replaced only after both checks
            // have passed, so a failed load leaves them as they were.
            ddf = doc;
            backup = new BackupUtil();
            elem.clearPathList();
            isChanged = false;
        }

        /// <summary>
        /// Speichert die DDF, eine ZIP-Datei mit allen Bildern und Icons.
        /// </summary>
        public bool saveDDF(PathElement path)
        {
            // Zip output collects the files listed by the element helper. The plain XML branch
            // reports failures in a message box and returns false instead of throwing.
            if (path.isZIP)
                return zipUtil.generateZipFile(elem.getPaths(), path.getFileName());
            try
            {
                ddf.Save(path.getFileName());
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, language.GetTranslation("wordError"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Schreibt die DDF als XML in den Stream, der Stream bleibt offen.
        /// </summary>
        public void saveDDF(Stream stream)
        {
            ddf.Save(stream);
        }

        /// <summary>
        /// Ist eine DDF geladen?
        /// </summary>
        public bool CorrectDDF()
        {
            // Returns false for the initial empty document and for any root not named device.
            return ddf.DocumentElement != null && ddf.DocumentElement.Name.Equals("device");
        }
        #endregion

        #region Zugriff
        public XmlNode getRootNode()
        {
            return ddf.DocumentElement;
        }

        /// <summary>
        /// Gibt das erste Element mit diesem Namen zurück.
        /// </summary>
        public XmlNode getNode(string name)
        {
            // Searches the whole document in document order. The indexer returns null when no
            // element has this name.
            return ddf.GetElementsByTagName(name)[0];
        }

        public string getValue(string node, string attribute)
        {
            XmlNode n = getNode(node);
            if (n == null || n.Attributes[attribute] == null)
                return null;
            return n.Attributes[attribute].InnerText;
        }

        public XmlNode getNewNode(string name)
        {
            // Nodes must be created by this document before they can be appended to it.
            return ddf.CreateElement(name);
        }

        public XmlAttribute getNewAttribute(string name)
        {
            return ddf.CreateAttribute(name);
        }

        /// <summary>
        /// Höchste Kanalnummer der Funktionen und virtuellen Kanäle, -1 ohne Kanäle.
        /// </summary>
        public int AvailableChannels
        {
            get { return availableChannels; }
        }

        public void checkAvailableChannels()
        {
            availableChannels = -1;
            XmlNode channels = getNode("channels");
            if (channels == null)
                return;
            foreach (XmlNode n in channels.ChildNodes)
            {
                // Only element children with a channel attribute count, and non-numeric text is
                // skipped, so channels 1, 3 and x give 3.
                if (n.NodeType == XmlNodeType.Element && n.Attributes["channel"] != null)
                {
                    try
                    {
                        availableChannels = Math.Max(availableChannels, Convert.ToInt32(n.Attributes["channel"].InnerText));
                    }
                    catch (FormatException) { }
                }
            }
        }

        /// <summary>
        /// Baut die Darstellung neu auf.
        /// </summary>
        public void refresh()
        {
            elem.refresh();
        }
        #endregion

        #region Übernahme der Darstellung
        private void setAttribute(XmlNode node, string name, int value)
        {
            // Creates the attribute on its first write, so callers need not check for it.
            if (node.Attributes[name] == null)
                node.Attributes.Append(getNewAttribute(name));
            node.Attributes[name].InnerText = value.ToString();
        }

        /// <summary>
        /// Schreibt die Position eines Controls in die DDF.
        /// </summary>
        public void acceptPosition(IDDFControl control)
        {
            accept(control, false);
        }

        /// <summary>
        /// Schreibt die Größe eines Controls in die DDF.
        /// </summary>
        public void acceptScale(IDDFControl control)
        {
            accept(control, true);
        }

        private void accept(IDDFControl control, bool scale)
        {
            Control c = (Control)control;
            XmlNode node = control.getXmlNode();
            // The snapshot is taken before any value changes, so undo restores the old position or
            // size.
            backup.add(node, BackupUtil.BackupType.Change);
            if (control is Line)
            {
                acceptLine((Line)control, node);
            }
            else if (scale)
            {
                setAttribute(node, "width", c.Width);
                // A Dropdown keeps its stored height. A Slider's stored height is the control
                // height plus 11, so 30 becomes 41.
                if (!(control is Dropdown))
                    setAttribute(node, "height", control is Slider ? c.Height + 11 : c.Height);
            }
            else
            {
                setAttribute(node, "top", c.Top);
                // A Position control is stored 4 pixels left of where it is shown, so Left 54
                // writes 50.
                setAttribute(node, "left", control is Position ? c.Left - 4 : c.Left);
            }
            isChanged = true;
        }

        private void acceptLine(Line line, XmlNode node)
        {
            // Keeps the stored direction of the line: if the start coordinate was larger than the
            // end, the new endpoints are written swapped. For example, a horizontal line at Left
            // 10, Top 5, Width 50 with stored x1 80 and x2 20 is written as x1 60, x2 10, and both
            // y values 5.
            bool reverse = Convert.ToInt32(node.Attributes[line.VERTICAL ? "y1" : "x1"].InnerText)
                > Convert.ToInt32(node.Attributes[line.VERTICAL ? "y2" : "x2"].InnerText);
            int x1 = line.Left, y1 = line.Top, x2 = line.Left, y2 = line.Top;
            if (line.VERTICAL)
                y2 += line.Height;
            else
                x2 += line.Width;
            setAttribute(node, "x1", reverse ? x2 : x1);
            setAttribute(node, "y1", reverse ? y2 : y1);
            setAttribute(node, "x2", reverse ? x1 : x2);
            setAttribute(node, "y2", reverse ? y1 : y2);
        }

        /// <summary>
        /// Schreibt die Größe des Fensters als Größe des Formulars in die DDF.
        /// </summary>
        public void acceptFormScale(DDFForm ddfForm)
        {
            XmlNode node = getNode("form");
            backup.add(node, BackupUtil.BackupType.Change);
            // The stored size is the window size minus 8 in width and 36 in height, so 608 by 436
            // writes 600 by 400.
            setAttribute(node, "width", ddfForm.Width - 8);
            setAttribute(node, "height", ddfForm.Height - 36);
            isChanged = true;
        }

        public void deleteControl(XmlNode node)
        {
            // A detached node is ignored. The snapshot comes before RemoveChild because the backup
            // keeps the node's parent to reinsert it.
            if (node.ParentNode == null)
                return;
            backup.add(node, BackupUtil.BackupType.Delete);
            node.ParentNode.RemoveChild(node);
            isChanged = true;
        }

        /// <summary>
        /// Fügt Kopien der Controls unter dem Knoten parent ein, auch aus einer anderen DDF.
        /// Nach einem Rechtsklick in das Formular liegt die Kopie an dieser Stelle.
        /// </summary>
        public void addNodeArray(List<IDDFControl> controls, string parent)
        {
            XmlNode parentNode = getNode(parent);
            if (parentNode == null || controls.Count == 0)
                return;
            int dx = 0, dy = 0;
            // The whole group is shifted so the top-left corner of its bounding box lands on the
            // stored point. For example, controls at (40,30) and (100,60) with the point (200,150)
            // give dx 160 and dy 120, and copies at (200,150) and (260,180).
            if (inDDF)
            {
                int left = int.MaxValue, top = int.MaxValue;
                foreach (IDDFControl c in controls)
                {
                    left = Math.Min(left, ((Control)c).Left);
                    top = Math.Min(top, ((Control)c).Top);
                }
                dx = MouseLeft - left;
                dy = MouseTop - top;
                inDDF = false;
            }
            // All copies form one undo step.
            backup.record(true);
            foreach (IDDFControl c in controls)
            {
                // A deep import also works for nodes taken from another document.
                XmlNode copy = ddf.ImportNode(c.getXmlNode(), true);
                // A negative limit means no limit. Otherwise a copy is skipped when the document
                // already holds that many elements of its name, so with a limit of 1 a second copy
                // is dropped.
                if (c.maxCountInDDF() >= 0 && ddf.GetElementsByTagName(copy.Name).Count >= c.maxCountInDDF())
                    continue;
                moveNode(copy, dx, dy);
                parentNode.AppendChild(copy);
                // This is recorded after AppendChild so the entry keeps the new parent, which undo
                // removes the copy from.
                backup.add(copy, BackupUtil.BackupType.Add);
                isChanged = true;
            }
            backup.record(false);
        }

        private void moveNode(XmlNode node, int dx, int dy)
        {
            // Only the coordinates present are shifted, and each one must parse as an integer.
            string[] xs = { "left", "x1", "x2" };
            string[] ys = { "top", "y1", "y2" };
            foreach (string x in xs)
                if (node.Attributes[x] != null)
                    setAttribute(node, x, Convert.ToInt32(node.Attributes[x].InnerText) + dx);
            foreach (string y in ys)
                if (node.Attributes[y] != null)
                    setAttribute(node, y, Convert.ToInt32(node.Attributes[y].InnerText) + dy);
        }
        #endregion

        #region Rückgängig
        /// <summary>
        /// True öffnet einen Rückgängig-Schritt, false schließt ihn.
        /// </summary>
        public void backupRecord(bool start)
        {
            backup.record(start);
            // After a step closes, the menu item shows the translated label followed by the step
            // count in parentheses.
            if (!start && backButton != null)
                backButton.Text = language.GetTranslation("menuBack") + " (" + getBackUpTableCount() + ")";
        }

        public void restoreBack()
        {
            backup.restore();
            // The document is marked changed even when the table was empty.
            isChanged = true;
        }

        public int getBackUpTableCount()
        {
            // Counts steps, not entries.
            return backup.Count;
        }
        #endregion
    }
}
