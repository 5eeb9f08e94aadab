using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.IO;

namespace DDFCreator.Utils
{
    /**
    * Lädt eine, durch den Nutzer definierte Sprachdatei, und ermöglicht, einen Tetxt aus diese zu lesen.
    */
    public class MultiLanguageHelper
    {
        private XmlElement root;
        private string usedLanguageFile;
        private XmlDocument languageDocument = new XmlDocument();
        private bool correctLanguageFileLoaded = false;
        private ToolTip toolTip = new ToolTip();
        private Dictionary<string, string> languageDict = new Dictionary<string, string>();

        /**
         * Einfacher String für die Sprachdatei
         */
        public MultiLanguageHelper(string newUsedLanguageFile)
        {
            usedLanguageFile = newUsedLanguageFile;
            
            if (Directory.Exists(Application.StartupPath + "\\Language"))
            {

                try
                {
                    languageDocument.Load(Application.StartupPath + "\\Language\\" + usedLanguageFile);
                    correctLanguageFileLoaded = true;
                    root = languageDocument.DocumentElement;

                    //Überprüfung, ob es sich wirklich um eine Sprachdatei für den DDFCreator handelt
                    if (!root.Name.Equals("language") || root.Attributes["name"] == null)
                    {
                        correctLanguageFileLoaded = false;
                        MessageBox.Show("Die Sprachdatei \"" + usedLanguageFile + "\" ist keine korrekte DDFCreator Sprachdatei.", "Fehler!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        MessageBox.Show("The Languagefile \"" + usedLanguageFile + "\" isn't a correct DDFCreator Languagefile.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }

                }
                catch
                {
                    correctLanguageFileLoaded = false;
                    MessageBox.Show("Die Sprachdatei \"" + usedLanguageFile + "\" konnte nicht geladen werden.", "Fehler!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MessageBox.Show("The Languagefile \"" + usedLanguageFile + "\" could not be loaded correctly", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                
            }
            else
            {
                correctLanguageFileLoaded = false;
                MessageBox.Show("Das \"Language\" Verzeichniss konnte nicht gefunden werden.", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show("The \"Language\" Folder could not be found.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /**
         * Gibt den Status zurueck, ob die Sprachdatei korrekt eingelesen wurde 
         * oder ob es zu einem Fehler kam und der Default-Wert zum tragen kommt
         */
        public bool correctFileLoaded
        {
            get
            {
                return correctLanguageFileLoaded;
            }
        }

        /**
         * Gibt die Sprache der geladenen Sprachdatei im Schlüsselwort"name" der Sprachdatei zurück
         */
        public string LanguageName
        {
           get{
               if (correctLanguageFileLoaded)
               {
                   return root.Attributes["name"].InnerText;
               }
               else return "wrongLanguageFile";
            }
        }

        /**
         * Prüft ob die Control in der Sprachdatei vorhanden ist, so wird versucht zuerst diese aus
         * der Liste zu lesen, ohne dies ist aber nicht möglich, d.h. es muss auf den XML-Code zugriff wirden,
         * die doppelt angelegte Control wird dann in die languageDict gespeichert
         */
        public string GetTranslation(string ControlName)
        {if (ControlName != null && languageDict.ContainsKey(ControlName))
            {
                return languageDict[ControlName];
            }

            XmlNode myNode;
            if (correctLanguageFileLoaded && (myNode = getNode(ControlName)) != null)
            {
                languageDict.Add(ControlName, myNode.InnerText);
                return myNode.InnerText;
            }
            return ControlName;
         }

        /**
         * Durchsucht das Xml-Dokument und gibt die gesuchte Control anhand des Namens zrück
         */
        private XmlNode getNode(string nodeName)
        {
            if (root.Name.Equals(nodeName))
            {
                return root;
            }
            if (root.HasChildNodes)
            {
                XmlNode ret;
                foreach (XmlNode node in root.ChildNodes)
                {
                    ret = getNode(nodeName, node);
                    if(ret != null)
                    {
                        return ret;
                    }
                }
            }
            return null;
        }

        /**
         * Rekursive Hilfsmethode der getNode
         */
        private XmlNode getNode(string nodeName, XmlNode node)
        {
            if (node.Name.Equals(nodeName))
            {
                return node;
            }
            if (node.HasChildNodes)
            {
                XmlNode ret;
                foreach (XmlNode mynode in node.ChildNodes)
                {
                    ret = getNode(nodeName, mynode);
                    if (ret != null)
                    {
                        return ret;
                    }
                }
            }
            return null;
        }

        /**
         * Uebersetzt alle Control des Forms, bis auf Label, ToolTips und die MainMenu,
         * welche ein zu übersetzendes Element (nicht Enum) und für welche eine Erkläruung ausreicht
         */
        public void TranslateAllControlls(Form form, ToolTip toolTip)
        {
            if (correctLanguageFileLoaded)
            {
                foreach (Control c in form.Controls)
                {
                    if (c.Controls.Count > 0)
                    {
                        TranslateControlls(c, toolTip);
                        continue;
                    }
                    if (!(c is Label) && !(c is GroupBox) && !(c is MenuStrip))
                    {
                        toolTip.SetToolTip(c, GetTranslation("toolTip" + c.Name));
                    }
                    c.Text = GetTranslation(c.Text);
                }
                //Einlesen der Tooltips
                toolTip.ReshowDelay = 500;
                toolTip.InitialDelay = 1000;
                toolTip.AutoPopDelay = 10000;
                toolTip.UseFading = true;
                form.Text = GetTranslation(form.Text);
            }
        }
        public void TranslateAllControlls(Form form)
        {
            if (correctLanguageFileLoaded)
            {
                foreach (Control c in form.Controls)
                {
                    if(c.Controls.Count > 0)
                    {
                        TranslateControlls(c);
                        continue;
                    }
                    
                    c.Text = GetTranslation(c.Text);
                }
                form.Text = GetTranslation(form.Text);
            }
        }


        private void TranslateControlls(Control cont, ToolTip toolTip)
        {
            foreach (Control c in cont.Controls)
            {
                TranslateControlls(c,toolTip);
            }

            /**
             * Übersetzung der ToolTips der Controls, die kein Label, Mainmenu und GroupBox sind,
             * also  Buttons, Checkboxen, etc.
             * */
            if (!(cont is Label) && !(cont is GroupBox) && !(cont is MenuStrip))
            {
                toolTip.SetToolTip(cont, GetTranslation("toolTip" + cont.Name));
            }
            
            /**
             * Übersetzen des Textes in der Control. Bei Labels bestimmt, bei anderen
             * nur Beschreibende Control wird der Text übersetzt, wenn die dazugehörige
             * Übersetzung vorhanden ist.
             */
            cont.Text = GetTranslation(cont.Text);
        }

        private void TranslateControlls(Control cont)
        {
            foreach (Control c in cont.Controls)
            {
                TranslateControlls(c);
            }
            cont.Text = GetTranslation(cont.Text);
        }

        /**
         * Normales Ueberuetzenen des Menues
         */
         public void TranslateMainMenu(Form form)
        {
            if (correctLanguageFileLoaded && form.Menu != null)
            {
                foreach (MenuItem mi in form.Menu.MenuItems)
                    {
                        TranslateMenu(mi);
                    }
            }
        }
        public void TranslateMainMenu(MenuStrip menu, ToolTip toolTip)
        {
            if (correctFileLoaded)
            {
                ToolStripMenuItem item;
                foreach (ToolStripItem i in menu.Items)
                {
                    if (i is ToolStripMenuItem)
                    {
                        item = (ToolStripMenuItem)i;
                        TranslateMenu(item,toolTip);
                    }
                }
            }
        }

        /**
         * Übersetzt alle Einträge des Kontextmenues
         */
        public void TranslateContextMenu(ContextMenu menu)
        {
            if (correctLanguageFileLoaded)
            {
                foreach (MenuItem mi in menu.MenuItems)
                {
                    TranslateMenu(mi);
                }
            }
        }
        /**
         * Rekursive Hilfsmethode, um verzweigte Menues zu übersetzen
         */
        private void TranslateMenu(MenuItem item)
        {
            foreach (MenuItem mi in item.MenuItems)
            {
                TranslateMenu(mi);
            }
            item.Text = GetTranslation(item.Text);
        }

        /**
        * Rekursive Hilfsmethode, um ToolStripMenu zu übersetzen
        */
        private void TranslateMenu(ToolStripMenuItem item, ToolTip toolTip)
        {
            ToolStripMenuItem temp;
            foreach (ToolStripItem i in item.DropDownItems)
            {
                if (i is ToolStripMenuItem)
                {
                    temp = (ToolStripMenuItem)i;
                    TranslateMenu(temp, toolTip);
                }
            }
            item.Text = GetTranslation(item.Text);
        }
    }
}
