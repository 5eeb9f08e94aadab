/*
 * Checks an XML device description element by element and collects CheckNode findings for elements
 * that need repair, moving to another parent, or deletion. checkNode checks one element by name:
 * it builds a fresh finding in the shared checkElem field, the helpers write into it, and only
 * findings whose state is not Success are kept. While doing so it sorts some nodes into named
 * buckets in finalCheckNodes. endCheck then runs the cross-element checks on those buckets:
 * function channel numbering, action references to procedures, and duplicate names. applyChanges
 * afterwards passes every kept finding to the XMLUtil document, so the three calls must come in
 * that order after reset or construction.
 */
#region

using System;
using System.Collections.Generic;
using System.Xml;
using DDFCreator.HelpClass;

#endregion

namespace DDFCreator.Utils
{
    public class Check_DDF
    {
        /// <summary>
        /// Findings returned by endCheck and written back by applyChanges; entries are only added
        /// while their state is not Success, and the final checks look up earlier entries here so
        /// one node keeps one finding.
        /// </summary>
        private List<CheckNode> checkedNodes = new List<CheckNode>();

        /// <summary>
        /// Finding for the element being checked; the check helpers write into it instead of taking
        /// it as a parameter, so it must be set before any of them runs.
        /// </summary>
        private CheckNode checkElem = null;

        /// <summary>
        /// Nodes gathered during checkNode for the cross-element checks, keyed "function",
        /// "virtual", "procedure", "actionControl" and "nameControl"; the "procedure" bucket serves
        /// as lookup data for checkActionDefined.
        /// </summary>
        private Dictionary<string, List<XmlNode>> finalCheckNodes = new Dictionary<string, List<XmlNode>>();
        /// <summary>
        /// Maps a bucket key to the check endCheck runs on it; reset leaves these registrations in
        /// place.
        /// </summary>
        private Dictionary<string, finalListCheck> finalCheckMethods = new Dictionary<string, finalListCheck>();

        private MultiLanguageHelper language = null;
        /// <summary>
        /// Supplies new attributes for required ones that are missing and receives all changes in
        /// applyChanges.
        /// </summary>
        private XMLUtil ddf = null;

        /// <summary>
        /// reset is called before registration, but it only clears per-run state, so the three
        /// final checks registered here stay for every later run.
        /// </summary>
        public Check_DDF(XMLUtil newDDF, MultiLanguageHelper newLang)
        {
            reset();

            language = newLang;
            ddf = newDDF;

            finalCheckMethods.Add("function", checkFunctionNumeration);
            finalCheckMethods.Add("actionControl", checkActionDefined);
            finalCheckMethods.Add("nameControl", checkNameDouble);
        }

        /// <summary>
        /// Signature shared by the final checks; each receives the bucket registered under its key.
        /// </summary>
        private delegate void finalListCheck(List<XmlNode> nodeList);

        /// <summary>
        /// Clears per-run state so the same instance can check another document; the document,
        /// language helper and final check registrations are kept.
        /// </summary>
        public void reset()
        {
            checkElem = null;
            checkedNodes.Clear();
            finalCheckNodes.Clear();
        }

        /// <summary>
        /// Nodes that are not elements (text, comments) are skipped entirely and leave checkElem
        /// unchanged. The switch compares names case-sensitively, so "Device" reaches the default
        /// branch and is marked for deletion.
        /// </summary>
        public void checkNode(XmlNode node)
        {
            if (node.NodeType.Equals(XmlNodeType.Element))
            {
                checkElem = new CheckNode(node);

                checkGenerals(node);

                switch (node.Name)
                {
                    case "device":
                        checkDevice(node);
                        break;

                    case "channels":
                        checkChannels(node);
                        break;

                    case "function":
                        checkFunction(node);
                        break;

                    case "virtual":
                        checkVirtual(node);
                        break;

                    case "channel":
                        checkChannel(node);
                        break;

                    case "form":
                        checkForm(node);
                        break;

                    case "help":
                        checkHelp(node);
                        break;

#region InformationElements
                    case "information":
                        checkInformation(node);
                        break;

                    case "name":
                        checkName(node);
                        break;

                    case "author":
                        checkAuthor(node);
                        break;

                    case "vendor":
                        checkVendor(node);
                        break;

                    case "version":
                        checkVersion(node);
                        break;

                    case "comment":
                        checkComment(node);
                        break;
#endregion

#region CodeElements
                    case "code":
                        checkCode(node);
                        break;

                    case "procedure":
                        checkProcedure(node);
                        break;
#endregion

                    case "deviceimage":
                        checkDeviceImage(node);
                        break;

                    case "devicename":
                        checkDeviceName(node);
                        break;

                    case "deviceadress":
                        checkDeviceAdress(node);
                        break;

                    case "position":
                        checkPosition(node);
                        break;

                    case "label":
                        checkLabel(node);
                        break;

#region Dropdown
                    case "dropdown":
                        checkDropdown(node);
                        break;

                    case "item":
                        checkItem(node);
                        break;
#endregion
#region Slider
                    case "slider":
                        checkSlider(node);
                        break;
#endregion
#region OptionBox
                    case "options":
                        checkOptions(node);
                        break;

                    case "option":
                        checkOption(node);
                        break;
#endregion
                    case "onoff":
                        checkOnOff(node);
                        break;

                    case "command":
                        checkCommand(node);
                        break;

#region Handles
                    case "line":
                        checkLine(node);
                        break;

                    case "colorpicker":
                        checkColorpicker(node);
                        break;
#endregion
                    // Any element name not listed above counts as unknown.
                    default:
                        wrongNode(node);
                        break;
                }
                
            // nur ein Element bringt einen eigenen Befund mit
            if (checkElem.state != CheckNode.CheckState.Success)
            {
                checkedNodes.Add(checkElem);
            }
            }
        }

        /// <summary>
        /// A final check runs only when its bucket has nodes; a document without "function"
        /// elements skips the numbering check. The returned list is the same instance used by
        /// applyChanges, not a copy.
        /// </summary>
        public List<CheckNode> endCheck()
        {
            foreach (String key in finalCheckMethods.Keys)
            {
                if (finalCheckNodes.ContainsKey(key))
                {
                    finalCheckMethods[key].Invoke(finalCheckNodes[key]);
                }
            }

            return checkedNodes;
        }

        /// <summary>
        /// Expects the n collected function nodes to use channels 0 to n-1 exactly once. For each
        /// expected channel, the first node using it is removed from the list, so afterwards the
        /// list holds only nodes with a duplicate or out-of-range channel. Each of these gets one
        /// missing channel number as a proposed repair. Example: channels 0, 2, 2 give bound 3; 0
        /// and one 2 are removed, 1 is unfilled, and the remaining node is proposed channel 1. The
        /// list is the bucket itself, so the bucket is left shrunk.
        /// </summary>
        private void checkFunctionNumeration(List<XmlNode> nodeList)
        {
            // nodeList and this list are the same bucket object when called from endCheck.
            List<XmlNode> functionList = null;

            if (finalCheckNodes.ContainsKey("function"))
            {
                functionList = finalCheckNodes["function"];
            }

            if (functionList != null)
            {
                List<int> unfilled = new List<int>();
                // The count is taken before the loop because RemoveAt shrinks the list during it.
                int bound = nodeList.Count;
                bool found;

                for (int i = 0; i < bound; i++)
                {
                    found = false;
                    for (int j = 0; j < nodeList.Count; j++)
                    {
                        // Parsing cannot fail here because checkFunction only adds nodes whose
                        // channel parsed.
                        int node_channel = Convert.ToInt32(nodeList[j].Attributes.GetNamedItem("channel").InnerText);
                        if (node_channel == i)
                        {
                            nodeList.RemoveAt(j);
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        unfilled.Add(i);
                    }
                }

                // Each expected channel either removed one node or was added to unfilled, so the
                // leftover node count equals the unfilled count and position stays in range.
                int position = 0;
                foreach (int act_channel in unfilled)
                {
                    int channel = act_channel;

                    checkElem = findOrGetCheckNode(nodeList[position]);
                    // The proposed channel is passed as a string, for example "1".
                    checkElem.addAttribute(nodeList[position].Attributes["channel"], CheckAttribute.AttributeState.ChannelWrong, channel + "");
                    checkElem.state = CheckNode.CheckState.Repairable;
                    if (!checkedNodes.Contains(checkElem))
                    {
                        checkedNodes.Add(checkElem);
                    }

                    position++;
                }
            }
        }

        /// <summary>
        /// Each node with an action attribute must name a procedure; the comparison ignores case,
        /// so action "Open" matches procedure name "open". If no procedure was collected at all,
        /// every action is flagged.
        /// </summary>
        private void checkActionDefined(List<XmlNode> nodeList)
        {
            List<XmlNode> actionList = null;

            if (finalCheckNodes.ContainsKey("procedure"))
            {
                actionList = finalCheckNodes["procedure"];
            }

            foreach (XmlNode node in nodeList)
            {
                checkElem = findOrGetCheckNode(node);

                if (actionList == null)
                {
                    checkElem.addAttribute(node.Attributes["action"], CheckAttribute.AttributeState.ProcedureNotFound);
                    checkElem.state = CheckNode.CheckState.Repairable;
                }
                else
                {
                    bool found = false;
                    // found is OR-ed over all procedures, so the loop does not stop at the first
                    // match; procedures without a name attribute are skipped.
                    foreach(XmlNode procNode in actionList)
                    {
                        if (procNode.Attributes.GetNamedItem("name") != null)
                        {
                            found |= String.Compare(procNode.Attributes.GetNamedItem("name").InnerText, node.Attributes.GetNamedItem("action").InnerText, true) == 0;
                        }
                    }

                    if (!found)
                    {
                        checkElem.addAttribute(node.Attributes["action"], CheckAttribute.AttributeState.ProcedureNotFound);
                        checkElem.state = CheckNode.CheckState.Repairable;
                    } 
                }

                // The Contains test keeps a node that already had a finding from being listed
                // twice.
                if (checkElem.state != CheckNode.CheckState.Success && !checkedNodes.Contains(checkElem))
                {
                    checkedNodes.Add(checkElem);
                }
            }
        }

        /// <summary>
        /// Compares every pair of collected names with case-sensitive equality, O(n²) for n nodes.
        /// Only the earlier node of a matching pair is flagged. With names A, B, A, the first A is
        /// flagged, while the last A is never an outer index because the loop stops at Count - 1.
        /// Nodes of different kinds share one bucket, so a slider and a procedure with the same
        /// name also collide.
        /// </summary>
        private void checkNameDouble(List<XmlNode> nodeList)
        {
            for (int i = 0; i < nodeList.Count - 1; i++)
            {
                checkElem = findOrGetCheckNode(nodeList[i]);
                for (int j = i + 1; j < nodeList.Count; j++)
                {
                    if (nodeList[i].Attributes["name"].InnerText.Equals(nodeList[j].Attributes["name"].InnerText))
                    {
                        checkElem.addAttribute(nodeList[i].Attributes["name"], CheckAttribute.AttributeState.NameDouble);
                        checkElem.state = CheckNode.CheckState.Repairable;
                        // One match is enough to flag this node, so the inner search stops.
                        break;
                    }
                }

                if (checkElem.state != CheckNode.CheckState.Success && !checkedNodes.Contains(checkElem))
                {
                    checkedNodes.Add(checkElem);
                }
            }
        }

        /// <summary>
        /// Linear search over existing findings by XmlNode equality. When none is found, the new
        /// CheckNode is not added to checkedNodes; the caller has to add it.
        /// </summary>
        private CheckNode findOrGetCheckNode(XmlNode node)
        {
            foreach (CheckNode checkNode in checkedNodes)
            {
                if (checkNode.Node.Equals(node))
                {
                    return checkNode;
                }
            }

            return new CheckNode(node);
        }

        /// <summary>
        /// The first use of a key creates an empty bucket, and the recursive call then adds the
        /// node to it. The same node is added again if it is checked twice.
        /// </summary>
        private void addFinalCheck(String Key, XmlNode node)
        {
            if (finalCheckNodes.ContainsKey(Key))
            {
                finalCheckNodes[Key].Add(node);
            }
            else
            {
                finalCheckNodes.Add(Key, new List<XmlNode>());
                addFinalCheck(Key, node);
            }
        }

        /// <summary>
        /// Findings are applied in the order they were recorded. Only the findings that exist at
        /// call time are applied, so endCheck must come first for the cross-element results to be
        /// included.
        /// </summary>
        public void applyChanges()
        {
            foreach (CheckNode checkNode in checkedNodes)
            {
                checkNode.ApplyChanges(ddf);
            }
        }

#region checks
        /// <summary>
        /// Unknown elements get no further checks; they are only marked for deletion.
        /// </summary>
        private void wrongNode(XmlNode node)
        {
            checkElem.state = CheckNode.CheckState.Delete;
        }

        /// <summary>
        /// Only image and initsequence are allowed, image is required, and no parent is enforced.
        /// </summary>
        private void checkDevice(XmlNode node)
        {
            string[] allAllowedAttributes = new string[2] { "image", "initsequence" };
            string[] mustHaveAttributes = new string[1] { "image" };
            string[] integerAttributes = new string[0];

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, allAllowedAttributes, mustHaveAttributes, integerAttributes);
        }

        /// <summary>
        /// The empty attribute lists make every attribute on channels count as not allowed. Its
        /// required parent is device.
        /// </summary>
        private void checkChannels(XmlNode node)
        {
            checkInnerTextEmpty(node);
            normalAttributeCheck(node);
            normalMoveCheck(node, "device");
        }

        /// <summary>
        /// Unlike most elements, help keeps its inner text.
        /// </summary>
        private void checkHelp(XmlNode node)
        {
            normalAttributeCheck(node);
            normalMoveCheck(node, "device");
        }

        /// <summary>
        /// The arrays are, in order: allowed attributes, required attributes, integer rules as
        /// triples of name, low bound and high bound (an empty bound means no limit), attributes
        /// limited to fixed words, and those words. For example, channel "300" breaks the 0 to 255
        /// bound and type "spot" is not in the word list. Only functions whose channel parses go
        /// into the numbering bucket.
        /// </summary>
        private void checkFunction(XmlNode node)
        {
            string[] stellenA = new string[7] { "name", "fade", "action", "type", "channel", "minvalue", "maxvalue" };
            string[] istellenA = new string[5] { "name", "fade", "channel", "minvalue", "maxvalue" };
            string[] sollintstellenA = new string[9] { "channel", "0", "255", "minvalue", "0", "255", "maxvalue", "0", "255" };
            string[] sollstringstellenA = new string[1] { "type" };
            string[] stringstellenA = new string[15] { "dimmer", "r", "g", "b", "w", "a", "c", "m", "y", "pan", "tilt", "panfine", "tiltfine", "gobo", "color" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA, sollstringstellenA, stringstellenA);
            normalMoveCheck(node, "channels");

            try
            {
                // The parsed value is discarded; a missing attribute throws on the null result and
                // a non-number throws FormatException, and either one keeps the node out of the
                // bucket.
                int actRead = Convert.ToInt32(node.Attributes.GetNamedItem("channel").InnerText, 10);
                addFinalCheck("function", node);
            }
            catch
            {
                /* stay silent */
            }
        }

        /// <summary>
        /// width and height are required non-negative integers with no upper bound.
        /// </summary>
        private void checkForm(XmlNode node)
        {
            string[] stellenA = new string[2] { "width", "height" };
            string[] istellenA = new string[2] { "width", "height" };
            string[] sollintstellenA = new string[6] { "width", "0", "", "height", "0", "" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "device");
        }

#region InformationElements
        /// <summary>
        /// information must sit under device and may have no attributes.
        /// </summary>
        private void checkInformation(XmlNode node)
        {
            checkInnerTextEmpty(node);
            normalAttributeCheck(node);
            normalMoveCheck(node, "device");
        }

        /// <summary>
        /// The information children keep their text and take no attributes; each one must sit under
        /// information.
        /// </summary>
        private void checkName(XmlNode node)
        {
            normalAttributeCheck(node);
            normalMoveCheck(node, "information");
        }

        private void checkAuthor(XmlNode node)
        {
            normalAttributeCheck(node);
            normalMoveCheck(node, "information");
        }

        private void checkVendor(XmlNode node)
        {
            normalAttributeCheck(node);
            normalMoveCheck(node, "information");
        }

        private void checkVersion(XmlNode node)
        {
            normalAttributeCheck(node);
            normalMoveCheck(node, "information");
        }

        private void checkComment(XmlNode node)
        {
            normalAttributeCheck(node);
            normalMoveCheck(node, "information");
        }
#endregion

#region  CodeElements
        /// <summary>
        /// code must sit under device and holds procedures.
        /// </summary>
        private void checkCode(XmlNode node)
        {
            checkInnerTextEmpty(node);
            normalAttributeCheck(node);
            normalMoveCheck(node, "device");
        }

        /// <summary>
        /// Every procedure is collected, even one without a name; checkActionDefined later skips
        /// those. Because name is allowed, a named procedure also enters the duplicate-name bucket.
        /// </summary>
        private void checkProcedure(XmlNode node)
        {
            string[] stellenA = new string[1] { "name" };
            string[] istellenA = new string[1] { "name" };
            string[] sollintstellenA = new string[0];

            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "code");

            addFinalCheck("procedure", node);
        }
#endregion

        /// <summary>
        /// The positioning elements under form share one rule set: top and left are required, and
        /// all four sizes must be non-negative integers.
        /// </summary>
        private void checkDeviceImage(XmlNode node)
        {
            string[] stellenA = new string[4] { "top", "left", "width", "height" };
            string[] istellenA = new string[2] { "top", "left" };
            string[] sollintstellenA = new string[12] { "top","0", "", "left", "0", "", "width", "0", "", "height", "0", "" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "form");
        }

        private void checkDeviceName(XmlNode node)
        {
            string[] stellenA = new string[4] { "top", "left", "width", "height" };
            string[] istellenA = new string[2] { "top", "left" };
            string[] sollintstellenA = new string[12] { "top", "0", "", "left", "0", "", "width", "0", "", "height", "0", "" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "form");
        }

        private void checkDeviceAdress(XmlNode node)
        {
            string[] stellenA = new string[4] { "top", "left", "width", "height" };
            string[] istellenA = new string[2] { "top", "left" };
            string[] sollintstellenA = new string[12] { "top", "0", "", "left", "0", "", "width", "0", "", "height", "0", "" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "form");
        }

        private void checkPosition(XmlNode node)
        {
            string[] stellenA = new string[4] { "top", "left", "width", "height" };
            string[] istellenA = new string[2] { "top", "left" };
            string[] sollintstellenA = new string[12] { "top", "0", "", "left", "0", "", "width", "0", "", "height", "0", "" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "form");
        }
        
        /// <summary>
        /// caption, top and left are all required for a label.
        /// </summary>
        private void checkLabel(XmlNode node)
        {
            string[] stellenA = new string[3] { "caption", "top", "left" };
            string[] istellenA = new string[3] { "caption", "top", "left" };
            string[] sollintstellenA = new string[6] { "top", "0", "", "left", "0", "" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "form");
        }

#region Dropdown
        /// <summary>
        /// A dropdown without any item child element is marked for deletion, and none of its other
        /// checks run.
        /// </summary>
        private void checkDropdown(XmlNode node)
        {
            string[] stellenA = new string[6] { "name", "action", "channel", "top", "left", "width" };
            string[] istellenA = new string[2] { "top", "left" };
            string[] sollintstellenA = new string[12] { "channel", "0", "", "top", "0", "", "left", "0", "", "width", "0", "" };

            bool hasItem = false;
            // Only element children count; text or comments do not satisfy the item requirement.
            foreach(XmlNode child in node.ChildNodes)
            {
                if(child.NodeType.Equals(XmlNodeType.Element))
                {
                    hasItem |= child.Name.Equals("item");
                }
            }

            if (!hasItem)
            {
                checkElem.state = CheckNode.CheckState.Delete;
            }
            else
            {
                checkInnerTextEmpty(node);
                normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
                normalMoveCheck(node, "form");
            }
        }

        /// <summary>
        /// An item outside a dropdown is deleted instead of moved. value must be an integer with
        /// both bounds empty, so "-5" passes, while minvalue and maxvalue must lie in 0 to 255.
        /// </summary>
        private void checkItem(XmlNode node)
        {
            string[] stellenA = new string[6] { "caption", "value", "minvalue", "maxvalue", "color", "icon" };
            string[] istellenA = new string[2] { "caption", "value" };
            string[] sollintstellenA = new string[9] { "value", "", "", "minvalue", "0", "255", "maxvalue", "0", "255" };

            if(!node.ParentNode.Name.Equals("dropdown"))
            {
                checkElem.state = CheckNode.CheckState.Delete;
            }
            else
            {
                checkInnerTextEmpty(node);
                normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            }
        }
#endregion
#region Slider
        /// <summary>
        /// Every numeric slider attribute must be a non-negative integer; startvalue and endvalue
        /// are required along with the four position values.
        /// </summary>
        private void checkSlider(XmlNode node)
        {
            string[] stellenA = new string[13] { "tickfreq", "smallchange", "largechange", "channel", "name", "action", "startvalue", "endvalue", "top", "left", "width", "height", "default" };
            string[] istellenA = new string[6] { "top", "left", "width", "height", "startvalue", "endvalue" };
            string[] sollintstellenA = new string[33] { "tickfreq", "0", "", "smallchange", "0", "", "largechange", "0", "", "channel", "0", "", "startvalue", "0", "", "endvalue", "0", "", "top", "0", "", "left", "0", "", "width", "0", "", "height", "0", "", "default", "0", "" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "form");
        }
#endregion
#region OptionBox
        /// <summary>
        /// Same pattern as dropdown: an options element without any option child element is deleted
        /// without further checks.
        /// </summary>
        private void checkOptions(XmlNode node)
        {
            string[] stellenA = new string[5] { "name", "action", "channel", "top", "left" };
            string[] istellenA = new string[2] { "top", "left" };
            string[] sollintstellenA = new string[9] { "channel", "0", "", "top", "0", "", "left", "0", "" };

            bool hasOption = false;
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType.Equals(XmlNodeType.Element))
                {
                    hasOption |= child.Name.Equals("option");
                }
            }

            if (!hasOption)
            {
                checkElem.state = CheckNode.CheckState.Delete;
            }
            else
            {
                checkInnerTextEmpty(node);
                normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
                normalMoveCheck(node, "form");
            }
        }

        /// <summary>
        /// An option outside options is deleted. value may be any integer, while top and left must
        /// be non-negative.
        /// </summary>
        private void checkOption(XmlNode node)
        {
            string[] stellenA = new string[5] { "caption", "value", "top", "left", "default" };
            string[] istellenA = new string[4] { "caption", "value", "top", "left" };
            string[] sollintstellenA = new string[9] { "value", "", "", "top", "0", "", "left", "0", "" };

            if(!node.ParentNode.Name.Equals("options"))
            {
                checkElem.state = CheckNode.CheckState.Delete;
            }
            else
            {
                checkInnerTextEmpty(node);
                normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            }
        }
#endregion
        /// <summary>
        /// onvalue and offvalue may be any integer; the position values and channel must be
        /// non-negative.
        /// </summary>
        private void checkOnOff(XmlNode node)
        {
            string[] stellenA = new string[14] { "action", "caption", "name", "channel", "top", "left", "width", "height", "onvalue", "offvalue", "onsequence", "offsequence", "color", "icon" };
            string[] istellenA = new string[2] { "top", "left" };
            string[] sollintstellenA = new string[21] { "top", "0", "", "left", "0", "", "width", "0", "", "height", "0", "", "channel", "0", "", "onvalue", "", "", "offvalue", "", "" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "form");
        }

        /// <summary>
        /// No attribute of command is checked against a value set; only position and size must be
        /// non-negative integers.
        /// </summary>
        private void checkCommand(XmlNode node)
        {
            string[] stellenA = new string[12] { "action", "caption", "name", "top", "left", "width", "height", "clicksequence", "downsequence", "upsequence", "color", "icon" };
            string[] istellenA = new string[2] { "top", "left" };
            string[] sollintstellenA = new string[12] { "top", "0", "", "left", "0", "", "width", "0", "", "height", "0", "" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "form");
        }

#region Handles
        /// <summary>
        /// All four coordinates are required and must be non-negative integers.
        /// </summary>
        private void checkLine(XmlNode node)
        {
            string[] stellenA = new string[4] { "x1", "y1", "x2", "y2" };
            string[] istellenA = new string[4] { "x1", "y1", "x2", "y2" };
            string[] sollintstellenA = new string[12] { "x1", "0", "", "y1", "0", "", "x2", "0", "", "y2", "0", "" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "form");
        }

        /// <summary>
        /// layout must be 1 or 2. mode is required but only checked for being non-empty, and height
        /// is allowed but not required.
        /// </summary>
        private void checkColorpicker(XmlNode node)
        {
            string[] stellenA = new string[10] { "channel1", "channel2", "channel3", "mode", "layout", "top", "left", "height", "width", "name" };
            string[] istellenA = new string[7] { "channel1", "channel2", "channel3", "mode", "top", "left", "width" };
            string[] sollintstellenA = new string[24] { "channel1", "0", "", "channel2", "0", "", "channel3", "0", "", "top", "0", "", "left", "0", "", "height", "0", "", "width", "0", "", "layout", "1", "2" };
            
            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "form");
        }
#endregion

        private void checkGenerals(XmlNode node)
        {
        }
        
        /// <summary>
        /// Like function, but channel has no upper bound and type is not checked against the word
        /// list. Parsable nodes go into the "virtual" bucket. Since function alone is excluded from
        /// the duplicate-name bucket, a named virtual node is included.
        /// </summary>
        private void checkVirtual(XmlNode node)
        {
            string[] stellenA = new string[7] { "name", "fade", "action", "type", "channel", "minvalue", "maxvalue" };
            string[] istellenA = new string[5] { "name", "fade", "channel", "minvalue", "maxvalue" };
            string[] sollintstellenA = new string[9] { "channel", "0", "", "minvalue", "0", "255", "maxvalue", "0", "255" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "channels");

            try
            {
                int actRead = Convert.ToInt32(node.Attributes.GetNamedItem("channel").InnerText, 10);
                addFinalCheck("virtual", node);
            }
            catch
            {
                /* stay silent */
            }
        }

        /// <summary>
        /// channel must sit under virtual and needs a non-negative integer channel attribute.
        /// </summary>
        private void checkChannel(XmlNode node)
        {
            string[] stellenA = new string[1] { "channel" };
            string[] istellenA = new string[1] { "channel" };
            string[] sollintstellenA = new string[3] { "channel", "0", "" };

            checkInnerTextEmpty(node);
            normalAttributeCheck(node, stellenA, istellenA, sollintstellenA);
            normalMoveCheck(node, "virtual");
        }

        /// <summary>
        /// Convert.ToInt32 throws on text that is not a number or that overflows Int32, for example
        /// "300000000000", and either case returns false.
        /// </summary>
        private bool isIntegerValue(XmlAttribute attribute)
        {
            try
            {
                int check = Convert.ToInt32(attribute.InnerText);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// An empty bound string means no limit on that side. Example: "256" with bounds "0" and
        /// "255" returns false, and so does "256" with "" and "100". Any parse failure, including
        /// one in a bound, also returns false.
        /// </summary>
        private bool IntegerInBounds(String InnerText, String LowBound, String UpBound)
        {
            try
            {
                int check = Convert.ToInt32(InnerText);
                if (!LowBound.Equals(""))
                {
                    int low = Convert.ToInt32(LowBound);
                    if (check < low)
                    {
                        return false;
                    }
                }

                if (!UpBound.Equals(""))
                {
                    int up = Convert.ToInt32(UpBound);
                    if (check > up)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against each entry.
        /// </summary>
        private bool inArray(string[] stringArray, string isIn)
        {
            foreach (string Text in stringArray)
            {
                if (Text.Equals(isIn))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Looks only at every third entry, the attribute names of the triples, so a bound such as
        /// "255" never matches as a name.
        /// </summary>
        private bool inArrayInt(string[] stringArray, string isIn)
        {
            for (int i = 0; i < stringArray.Length; i += 3)
            {
                if (stringArray[i].Equals(isIn))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the name in the triples, so its bounds sit at index + 1 and + 2, or
        /// -1 if the name is absent.
        /// </summary>
        private int getPositionInIntArray(string[] stringArray, string isIn)
        {
            for (int i = 0; i < stringArray.Length; i += 3)
            {
                if (stringArray[i].Equals(isIn))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Only direct Text children are examined. When several are non-empty, the last one is the
        /// node recorded, since the finding holds a single text node to clear.
        /// </summary>
        private void checkInnerTextEmpty(XmlNode node)
        {
            foreach(XmlNode childNode in node.ChildNodes)
            {
                if(childNode.NodeType.Equals(XmlNodeType.Text))
                {
                    if(!childNode.InnerText.Equals(""))
                    {
                        checkElem.innerTextChange = true;
                        checkElem.newInnerText = "";
                        checkElem.InnerTextNode = (XmlText)childNode;
                        checkElem.state = CheckNode.CheckState.Repairable;
                    }
                }
            }
        }

        /// <summary>
        /// With every list empty, each attribute present is flagged as not allowed.
        /// </summary>
        private void normalAttributeCheck(XmlNode node)
        {
            normalAttributeCheck(node, new string[0], new string[0], new string[0], new string[0], new string[0]);
        }

        /// <summary>
        /// Used by elements without word-restricted attributes.
        /// </summary>
        private void normalAttributeCheck(XmlNode node, string[] AllAllowedAttributes, string[] MustHaveAttributes, string[] IntegerAttributes)
        {
            normalAttributeCheck(node, AllAllowedAttributes, MustHaveAttributes, IntegerAttributes, new string[0], new string[0]);
        }

        /// <summary>
        /// Each attribute gets at most one finding from the first loop, tested in this order: not
        /// allowed, empty value, integer rule, word list. So an allowed but empty channel is
        /// reported as Empty, not as IntegerRequested.
        /// </summary>
        private void normalAttributeCheck(XmlNode node, string[] AllAllowedAttributes, string[] MustHaveAttributes, string[] IntegerAttributes, string[] HaveStringAttributes, string[] StringAttributes)
        {
            XmlAttributeCollection attrib = node.Attributes;

            foreach (XmlAttribute actNode in attrib)
            {
                if (!inArray(AllAllowedAttributes, actNode.Name))
                {
                    checkElem.addAttribute(actNode, CheckAttribute.AttributeState.Wrong);
                    checkElem.state = CheckNode.CheckState.Repairable;
                }
                else if (actNode.InnerText.Equals(""))
                {
                    checkElem.addAttribute(actNode, CheckAttribute.AttributeState.Empty);
                    checkElem.state = CheckNode.CheckState.Repairable;
                }
                else if (inArrayInt(IntegerAttributes, actNode.Name))
                {
                    if (!isIntegerValue(actNode))
                    {
                        checkElem.addAttribute(actNode, CheckAttribute.AttributeState.IntegerRequested);
                        checkElem.state = CheckNode.CheckState.Repairable;
                    }
                    else
                    {
                        int PosInArray = getPositionInIntArray(IntegerAttributes, actNode.Name);
                        // The bounds are the two entries after the name in the triple.
                        if (PosInArray >= 0 && !IntegerInBounds(actNode.InnerText, IntegerAttributes[PosInArray + 1], IntegerAttributes[PosInArray + 2]))
                        {
                            checkElem.addAttribute(actNode, CheckAttribute.AttributeState.IntegerWrong);
                            checkElem.state = CheckNode.CheckState.Repairable;
                        }
                    }
                }
                else if (inArray(HaveStringAttributes, actNode.Name))
                {
                    if (!inArray(StringAttributes, actNode.InnerText))
                    {
                        checkElem.addAttribute(actNode, CheckAttribute.AttributeState.Wrong);
                        checkElem.state = CheckNode.CheckState.Repairable;
                    }
                }
            }

            // A missing required attribute is created through the document with its own name as
            // its value; for example, a missing top becomes top="top" and is recorded as
            // NonExisting.
            foreach (string text in MustHaveAttributes)
            {
                if (attrib.GetNamedItem(text) == null)
                {
                    XmlAttribute newAttrib = ddf.getNewAttribute(text);
                    newAttrib.InnerText = text;
                    checkElem.addAttribute(newAttrib, CheckAttribute.AttributeState.NonExisting);
                    checkElem.state = CheckNode.CheckState.Repairable;
                }
            }

            // Only element kinds that allow action, and that carry one, enter the action reference
            // check.
            if (inArray(AllAllowedAttributes, "action") && attrib.GetNamedItem("action") != null)
            {
                addFinalCheck("actionControl", node);
            }

            // function is left out here, so function names are never checked for duplicates.
            if (inArray(AllAllowedAttributes, "name") && attrib.GetNamedItem("name") != null && !node.Name.Equals("function"))
            {
                addFinalCheck("nameControl", node);
            }
        }

        /// <summary>
        /// The parent name must match exactly. The finding has a single state, so a Move set here
        /// replaces any Repairable state set earlier for the same element, while the attribute
        /// entries already recorded stay on it.
        /// </summary>
        private void normalMoveCheck(XmlNode node, string parent)
        {
            if (!node.ParentNode.Name.Equals(parent))
            {
                checkElem.moveTo = parent;
                checkElem.state = CheckNode.CheckState.Move;
            }
        }
        #endregion 
    }
}
