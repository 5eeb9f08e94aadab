/*
 * Turns a loaded DDF XML document into controls on a DDFForm, optionally validating it first.
 * parseDDF either builds directly or runs a check. The check walks every element under a progress
 * dialog and hands each one to Check_DDF; if items are reported, a CheckList dialog decides
 * whether Check_DDF's changes are applied before building. Building dispatches the root's child
 * elements by name, and each child of the form element becomes one control added to
 * ddfForm.FormList together with its node. DDF_Form has to be set before building, because every
 * build method adds to it.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using DDFCreator.Controls;
using DDFCreator.OtherWindows;
using System.Threading;

namespace DDFCreator.Utils
{
    public class ParseDDFUtil
    {
        /// <summary>
        /// Pause in milliseconds after a dialog closes; the DoEvents that follows it processes
        /// pending window messages before work continues.
        /// </summary>
        private const int sleepTime = 50;
        private ProgressMessage
            parseMessage;
        private XMLUtil
            ddf;
        private MultiLanguageHelper
            language;
        private ElementUtil
            elem;
        private SettingsSaveHelper
            save;
        private DDFForm
            ddfForm;
        private Check_DDF ddfCheck;

        public ParseDDFUtil(XMLUtil util, MultiLanguageHelper newLanguage, ElementUtil newElem, SettingsSaveHelper newSave)
        {
            ddf = util;
            language = newLanguage;
            elem = newElem;
            save = newSave;

            ddfCheck = new Check_DDF(util, newLanguage);
        }

        public DDFForm DDF_Form
        {
            get
            {
                return ddfForm;
            }
            set
            {
                ddfForm = value;
            }
        }

        /// <summary>
        /// A fresh progress dialog is created for each check; max is the number of progress steps
        /// the check will take.
        /// </summary>
        private void createParseMessage(int max)
        {
            parseMessage = new ProgressMessage(language, "parseDDF_StatusBar");
            parseMessage.setProgressBarMax(max);
            parseMessage.TopMost = true;
            language.TranslateAllControlls(parseMessage);
        }

        /// <summary>
        /// With checkDDF set, the wait cursor stays up through the check and through the parse that
        /// check runs at its end; the previous cursor is restored afterwards.
        /// </summary>
        public void parseDDF(bool checkDDF)
        {
            if (checkDDF)
            {
                Cursor c = elem.mainForm.Cursor;
                elem.mainForm.Cursor = Cursors.WaitCursor;
                check();
                elem.mainForm.Cursor = c;
            }
            else
            {
                parse();
            }
        }

        /// <summary>
        /// Only direct element children of the root are dispatched. Unknown names add nothing, and
        /// neither do information and code, whose build methods are empty.
        /// </summary>
        private void parse()
        {
            foreach (XmlNode node in ddf.getRootNode().ChildNodes)
            {
                if (node.NodeType.Equals(XmlNodeType.Element))
                {
                    switch (node.Name)
                    {
                        case "channels":
                            buildChannels(node);
                            break;

                        case "form":
                            buildForm(node);
                            break;

                        case "information":
                            buildInformation(node);
                            break;

                        case "code":
                            buildCode(node);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Abort or Cancel builds the document without applying the proposed changes. OK applies
        /// them and clears Check_DDF's state before building. Any other result builds nothing. With
        /// no reported items, building starts straight away.
        /// </summary>
        private void check()
        {
            List<DDFCreator.HelpClass.CheckNode>
                correct = checkDDF(true);

            if (correct.Count > 0)
            {
                CheckList
                    list = new CheckList(correct, language, this);
                language.TranslateAllControlls(list);

                DialogResult
                    result = list.ShowDialog();

                list.Dispose();
                Thread.Sleep(sleepTime);
                Application.DoEvents();

                if (result.Equals(DialogResult.Abort) || result.Equals(DialogResult.Cancel))
                {
                    parse();
                }
                else if (result.Equals(DialogResult.OK))
                {
                    ddfCheck.applyChanges();
                    ddfCheck.reset();
                    parse();
                }
            }
            else
            {
                parse();
            }
        }

        /// <summary>
        /// Applies pending changes, then reruns the whole check from a reset state and returns the
        /// newly reported items.
        /// </summary>
        public List<DDFCreator.HelpClass.CheckNode> applyAndCheck()
        {
            ddfCheck.applyChanges();
            return checkDDF(true);
        }

        /// <summary>
        /// Resets Check_DDF and steps the progress bar once for the root and once per descendant
        /// element. Check_DDF checks the root only after all its descendants. The dialog is shown
        /// only when show is true, but it is created, advanced and closed either way.
        /// </summary>
        private List<DDFCreator.HelpClass.CheckNode> checkDDF(bool show)
        {
            ddfCheck.reset();

            createParseMessage(countNodes(ddf.getRootNode()));
            if (show)
            {
                parseMessage.Show();
            }
            parseMessage.progressBarStart();

            parseMessage.progressBarStep(ddf.getRootNode());


            check(ddf.getRootNode());

            ddfCheck.checkNode(ddf.getRootNode());

            List<DDFCreator.HelpClass.CheckNode>
                correct = ddfCheck.endCheck();

            parseMessage.progressBarFinish();
            parseMessage.Close();
            Thread.Sleep(sleepTime);
            Application.DoEvents();

            return correct;
        }

        /// <summary>
        /// Post-order walk: the progress step happens on entry, and a node's children are checked
        /// before the node itself.
        /// </summary>
        private void check(XmlNode newnode)
        {
            foreach (XmlNode node in newnode.ChildNodes)
            {
                if (node.NodeType.Equals(XmlNodeType.Element))
                {
                    parseMessage.progressBarStep(node);
                    check(node);
                    ddfCheck.checkNode(node);
                }
            }
        }

        /// <summary>
        /// Counts the node plus all its element descendants, which matches the progress steps in
        /// checkDDF: a root with two element children, one of which has a child of its own, gives 1
        /// + 2 + 1 = 4.
        /// </summary>
        private int countNodes(XmlNode node)
        {
            int ges = 0;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType.Equals(XmlNodeType.Element))
                {
                    ges += countNodes(child);
                }
            }

            return ges + 1;
        }

        /// <summary>
        /// The channels node's content is not read; XMLUtil only checks the available channels.
        /// </summary>
        private void buildChannels(XmlNode newnode)
        {
            ddf.checkAvailableChannels();
        }

        private void buildInformation(XmlNode newnode)
        {
        }

        private void buildCode(XmlNode newnode)
        {
        }

        private void buildForm(XmlNode newnode)
        {
            foreach (XmlNode child in newnode.ChildNodes)
            {
                if (child.NodeType.Equals(XmlNodeType.Element))
                {
                    switch (child.Name)
                    {
                        case "deviceimage":
                            buildDeviceImage(child);
                            break;

                        case "devicename":
                            buildDeviceName(child);
                            break;

                        case "deviceadress":
                            buildDeviceAdress(child);
                            break;

                        case "position":
                            buildPosition(child);
                            break;

                        case "label":
                            buildLabel(child);
                            break;

                        case "dropdown":
                            buildDropdown(child);
                            break;

                        case "slider":
                            buildSlider(child);
                            break;

                        case "options":
                            buildOptions(child);
                            break;

                        case "onoff":
                            buildOnOff(child);
                            break;

                        case "command":
                            buildCommand(child);
                            break;

                        case "line":
                            buildLine(child);
                            break;
                        case "colorpicker":
                            buildColorpicker(child);
                            break;
                    }
                }
            }
        }

        private void buildDeviceImage(XmlNode node)
        {
            ddfForm.FormList.AddToList(new Deviceimage(node, elem, language, ddf, save), node);
        }

        private void buildDeviceName(XmlNode node)
        {
            ddfForm.FormList.AddToList(new Devicename(node, language, elem), node);
        }

        private void buildDeviceAdress(XmlNode node)
        {
            ddfForm.FormList.AddToList(new Deviceadress(node, language, elem), node);
        }

        private void buildSlider(XmlNode node)
        {
            ddfForm.FormList.AddToList(new Slider(node, elem), node);
        }

        /// <summary>
        /// Builds an ImageDropdown when any element child carries a color or icon attribute,
        /// stopping at the first such child; otherwise a plain Dropdown is built.
        /// </summary>
        private void buildDropdown(XmlNode node)
        {
            bool
                colored = false;

            foreach (XmlNode sub in node.ChildNodes)
            {
                if (sub.NodeType.Equals(XmlNodeType.Element) && (sub.Attributes["color"] != null || sub.Attributes["icon"] != null))
                {
                    colored = true;
                    break;
                }
            }

            if (colored)
                ddfForm.FormList.AddToList(new ImageDropdown(node, elem, ddf, save), node);
            else
                ddfForm.FormList.AddToList(new Dropdown(node, elem), node);
        }

        private void buildOptions(XmlNode node)
        {
            // Requires ddfForm to be an MDI child of Form1, because the cast fails otherwise;
            // Form1's context menu is passed to the Options control.
            ddfForm.FormList.AddToList(new Options(node, ((Form1)ddfForm.MdiParent).mainContextMenu, elem), node);
        }

        private void buildLabel(XmlNode node)
        {
            ddfForm.FormList.AddToList(new DDF_Label(node, elem), node);
        }

        private void buildLine(XmlNode node)
        {
            // The Line is always constructed, but it is added only when isValid accepts it.
            Line
                line = new Line(node, elem);
            if (line.isValid())
            {
                ddfForm.FormList.AddToList(line, node);
            }
        }

        private void buildCommand(XmlNode node)
        {
            ddfForm.FormList.AddToList(new Command(node, elem, ddf, save), node);
        }

        private void buildOnOff(XmlNode node)
        {
            ddfForm.FormList.AddToList(new OnOff(node, elem, ddf, save), node);
        }

        private void buildColorpicker(XmlNode node)
        {
            ddfForm.FormList.AddToList(new Colorpicker(node, ddf, elem), node);
        }

        private void buildPosition(XmlNode node)
        {
            ddfForm.FormList.AddToList(new Position(node, elem), node);
        }

        /// <summary>
        /// Returns the attribute's text whenever the attribute exists, even if that text is empty.
        /// Otherwise it returns fixed defaults for a few element and parameter pairs, and null for
        /// everything else, so callers must handle null. For example, an onoff node without width
        /// gives "50", one without caption gives "On/Off", and a slider without height gives null.
        /// </summary>
        public static string getDefault(XmlNode node, string Param)
        {
            if (node.Attributes[Param] != null)
            {
                return node.Attributes[Param].InnerText;
            }
            else if (Param.Equals("height") && (node.Name.Equals("command") || node.Name.Equals("onoff")))
            {
                return "17";
            }
            else if (Param.Equals("height") && node.Name.Equals("colorpicker"))
            {
                return "100";
            }
            else if ((Param.Equals("height") || Param.Equals("width")) && node.Name.Equals("deviceimage"))
            {
                return "32";
            }
            else if (Param.Equals("width") && (node.Name.Equals("command") || node.Name.Equals("onoff")))
            {
                return "50";
            }
            else if (Param.Equals("caption") && node.Name.Equals("onoff"))
            {
                return "On/Off";
            }
            return null;
        }
    }
}
