/*
 * Holds settings as XML elements looked up by element name. A local document loaded from
 * settings.xcq in the startup folder is the only one written back. An optional remote_settings.xcq
 * is read only as a fallback when the local document lacks a name. A version document loaded from
 * a stream lists files, whose names have an extension, and folders, whose names do not; each
 * listed file's version is compared with the version recorded under its name in the settings to
 * decide what needs updating. The root field is shared by all lookups, and each public lookup
 * points it at the document it searches before calling getNode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;

namespace DDFCreator.Utils
{
    public class SettingsSaveHelper
    {
        /// <summary>
        /// Start point of the current search. Methods reassign it, so after a remote or version
        /// lookup it keeps pointing at that document until the next call resets it.
        /// </summary>
        private XmlElement
            root;

        private XmlDocument
            localSave = new XmlDocument();

        private XmlDocument
            remoteSave = new XmlDocument();

        private XmlDocument
            versionFile = new XmlDocument();

        private bool
            correctlyLoadedSettingFile = false;

        private bool
            remoteSettingAvailable = false;

        private bool
            versionFileAvailable = false;

        public SettingsSaveHelper()
        {
            // With a null resolver, Load does not fetch external resources that the documents
            // reference.
            localSave.XmlResolver = null;
            remoteSave.XmlResolver = null;
            try
            {
                localSave.Load(Application.StartupPath + "\\settings.xcq");

                root = localSave.DocumentElement;
                // A file that loads but whose root is not named settings leaves the flag false,
                // while root still points at that root.
                if (root.Name.Equals("settings"))
                {
                    correctlyLoadedSettingFile = true;
                }
            }
            catch
            {
                // If Load throws, root stays null and correctlyLoadedSettingFile stays false;
                // CorrectSetting reports this state.
                MessageBox.Show("Die Datei \"settings.xcq\" konnte nicht gefunden werden", "Fehler!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show("The File \"settings.xcq\" could not be found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            try
            {
                remoteSave.Load(Application.StartupPath + "\\remote_settings.xcq");

                XmlElement remoteRoot = remoteSave.DocumentElement;
                if (remoteRoot.Name.Equals("remotesettings"))
                {
                    remoteSettingAvailable = true;
                }
            }
            catch
            {
                //Versuche bei remotesetting zu lesen - es Klappt nicht :)
            }
        }

        /// <summary>
        /// Replaces any earlier version document. The result is true only when the stream parses
        /// and its root is named version, and the stream is closed in both cases.
        /// </summary>
        public bool loadVersionFile(Stream versionStream)
        {
            versionFile = new XmlDocument();
            versionFile.XmlResolver = null;
            try
            {
                versionFile.Load(versionStream);

                XmlElement versionRoot = versionFile.DocumentElement;

                versionFileAvailable = versionRoot.Name.Equals("version");
            }
            catch
            {
                versionFileAvailable = false;
            }

            versionStream.Close();

            return versionFileAvailable;
        }

        public bool CorrectSetting()
        {
            return correctlyLoadedSettingFile;
        }

        public void Exit()
        {
            saveToFile();
        }

        public void saveToFile()
        {
            localSave.Save(Application.StartupPath + "\\settings.xcq");
        }

        /// <summary>
        /// HasSetting resets root to the local document, so a new element is appended there; an
        /// existing name is overwritten through SetSetting instead.
        /// </summary>
        public bool AddSetting(string SettingName, string Value)
        {
            if (!HasSetting(SettingName))
            {
                XmlNode newNode = localSave.CreateNode(XmlNodeType.Element, SettingName, "");
                newNode.InnerText = Value;
                root.AppendChild(newNode);

                return true;
            }
            else
            {
                return SetSetting(SettingName, Value);
            }
        }

        /// <summary>
        /// Matches the root itself or any descendant by name, depth first, so a name nested
        /// anywhere in the local file counts as present.
        /// </summary>
        public bool HasSetting(string searchSetting)
        {
            root = localSave.DocumentElement;
            if (getNode(searchSetting) != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Changes only the first match in document order and never creates a missing setting.
        /// </summary>
        public bool SetSetting(string SettingName, string newValue)
        {
            root = localSave.DocumentElement;
            if (getNode(SettingName) != null)
            {
                getNode(SettingName).InnerText = newValue;

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Local values take precedence, and the remote file is searched only when the local one
        /// has no such element. An empty string comes back when neither has the name, so a stored
        /// empty value reads the same as a missing one.
        /// </summary>
        public string GetSetting(string SettingName)
        {
            root = localSave.DocumentElement;

            if (getNode(SettingName) != null)
            {
                return getNode(SettingName).InnerText;
            }
            else
            {
                if (remoteSettingAvailable)
                {
                    root = remoteSave.DocumentElement;
                    if (getNode(SettingName) != null)
                    {
                        return getNode(SettingName).InnerText;
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Parses base 10 and returns 0 when the setting is missing or not a number. A local value
        /// that fails to parse also gives 0 without consulting the remote file: local "abc" with
        /// remote "5" yields 0.
        /// </summary>
        public int GetSettingInt(string SettingName)
        {
            root = localSave.DocumentElement;

            if (getNode(SettingName) != null)
            {
                try
                {
                    return Convert.ToInt32(getNode(SettingName).InnerText, 10);
                }
                catch
                {
                }
            }
            else
            {
                if (remoteSettingAvailable)
                {
                    root = remoteSave.DocumentElement;
                    if (getNode(SettingName) != null)
                    {
                        try
                        {
                            return Convert.ToInt32(getNode(SettingName).InnerText, 10);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Preorder depth-first search from root that returns the first node whose name equals
        /// nodeName; text nodes are named #text, so they do not match an ordinary element name.
        /// </summary>
        private XmlNode getNode(string nodeName)
        {
            if (root.Name.Equals(nodeName))
            {
                return root;
            }
            else
            {
                if (root.HasChildNodes)
                {
                    XmlNode tmp;
                    foreach (XmlNode child in root.ChildNodes)
                    {
                        tmp = getNode(nodeName, child);
                        if (tmp != null)
                        {
                            return tmp;
                        }
                    }
                }
                return null;
            }
        }

        private XmlNode getNode(string nodeName, XmlNode node)
        {
            if (node.Name.Equals(nodeName))
            {
                return node;
            }
            else
            {
                if (node.HasChildNodes)
                {
                    XmlNode tmp;
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        tmp = getNode(nodeName, child);
                        if (tmp != null)
                        {
                            return tmp;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Empty string when no version file is loaded or when it lists no element with that name.
        /// </summary>
        public string getVersion(string FileName)
        {
            if (versionFileAvailable)
            {
                root = versionFile.DocumentElement;
                if (getNode(FileName) != null)
                {
                    return getNode(FileName).InnerText;
                }
            }
            return "";
        }

        /// <summary>
        /// Compares only the parts before and after the first dot. The first part is compared as
        /// integers, throwing if either is not a number. The second is compared character by
        /// character after padding the shorter one with zeros on the right, like a decimal
        /// fraction. So 1.5 against 1.10 compares 50 with 10 and returns 1, 1 against 1.0 returns
        /// 0, and 1.2.3 against 1.2.9 returns 0.
        /// </summary>
        private int versionCompare(string ver1, string ver2)
        {
            if (ver1.Equals(ver2))
            {
                return 0;
            }
            else
            {
                char[] c = new char[1];
                c[0] = '.';
                String[]
                    v1 = ver1.Split(c),
                    v2 = ver2.Split(c);

                int main1, main2;

                try
                {
                    main1 = Convert.ToInt32(v1[0]);
                    main2 = Convert.ToInt32(v2[0]);
                }
                catch
                {
                    throw new Exception("Falsche Versionsstrings");
                }

                if (main1 > main2)
                {
                    return 1;
                }
                else if (main1 < main2)
                {
                    return -1;
                }
                else
                {
                    string
                        // eine Version ohne Punkt hat keine Nachkommastellen
                        suffix1 = v1.Length > 1 ? v1[1] : "",
                        suffix2 = v2.Length > 1 ? v2[1] : "";

                    if (suffix1.Length > suffix2.Length)
                    {
                        suffix2 = suffix2.PadRight(suffix1.Length, '0');
                    }
                    else if (suffix1.Length < suffix2.Length)
                    {
                        suffix1 = suffix1.PadRight(suffix2.Length, '0');
                    }

                    for (int i = 0; i < suffix1.Length; i++)
                    {
                        if (suffix1[i] > suffix2[i])
                        {
                            return 1;
                        }
                        else if (suffix1[i] < suffix2[i])
                        {
                            return -1;
                        }
                    }

                    return 0;
                }
            }
        }

        public List<DDFCreator.HelpClass.PathElement> FilesToUpdate(string Folder)
        {
            return parseVersionUPD(Folder);
        }

        public List<DDFCreator.HelpClass.PathElement> FilesToUpdate()
        {
            return parseVersionUPD("");
        }

        /// <summary>
        /// An empty localFolder lists the top level of the version file. Otherwise the first
        /// element named localFolder anywhere in the file is used, and local paths gain that
        /// subfolder. A child qualifies when its name has an extension and updateFile approves it.
        /// </summary>
        private List<DDFCreator.HelpClass.PathElement> parseVersionUPD(string localFolder)
        {
            string
                folder = "";

            XmlNode
                node;

            List<DDFCreator.HelpClass.PathElement>
                files = new List<DDFCreator.HelpClass.PathElement>();

            if (!localFolder.Equals(""))
            {
                folder = "\\" + localFolder;
                node = versionFile.DocumentElement;
                node = getNode(localFolder, node);
            }
            else
            {
                node = versionFile.DocumentElement;
            }

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType.Equals(XmlNodeType.Element))
                {
                    if (updateFile(child.Name, Application.StartupPath + folder) && Path.HasExtension(child.Name))
                    {
                        DDFCreator.HelpClass.PathElement
                            element = new DDFCreator.HelpClass.PathElement(child.Name, Application.StartupPath + folder);
                        element.RelativeFolder = localFolder;

                        files.Add(element);
                    }
                }
            }

            return files;
        }

        /// <summary>
        /// Checked in order: a listed version for a file missing on disk means update, no listed
        /// version means no update, no recorded version means update, and otherwise the listed
        /// version must be strictly newer. Recorded versions are keyed by file name alone, so the
        /// same name in two folders shares one entry.
        /// </summary>
        private bool updateFile(string filename, string localFolder)
        {
            string
                lastVer = GetSetting(filename),
                newVer = getVersion(filename);

            if (!File.Exists(localFolder + "\\" + filename) && !newVer.Equals(""))
            {
                return true;
            }
            else if (newVer.Equals(""))
            {
                return false;
            }
            else if (lastVer.Equals(""))
            {
                return true;
            }
            else
            {
                return versionCompare(newVer, lastVer) == 1;
            }
        }

        /// <summary>
        /// Records the listed version in the local document only; it reaches disk through
        /// saveToFile or Exit.
        /// </summary>
        public void updateVersion(string filename)
        {
            AddSetting(filename, getVersion(filename));
        }

        /// <summary>
        /// Collects updates from the top level and from each top-level element without an
        /// extension, which is treated as a folder; deeper folders are not visited.
        /// </summary>
        public List<DDFCreator.HelpClass.PathElement> getAllUpdates()
        {
            XmlNode node = versionFile.DocumentElement;
            List<DDFCreator.HelpClass.PathElement>
                pe = parseVersionUPD("");

            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType.Equals(XmlNodeType.Element) && !Path.HasExtension(child.Name))
                {
                    pe.AddRange(parseVersionUPD(child.Name));
                }
            }

            return pe;
        }
    }
}
