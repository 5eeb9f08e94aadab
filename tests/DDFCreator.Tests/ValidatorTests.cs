/*
 * Tests the document check by writing a small device document to a temp file, loading it through
 * XMLUtil and running Check_DDF over every element bottom-up, with the root last. endCheck then
 * returns the findings as CheckNode entries, each with its CheckAttribute list. Each test reads
 * the states and offered options, sets Option or NewValue on some findings, and marks all of them
 * to be applied. It then calls applyChanges and inspects the altered document. The ddf and check
 * fields always hold the most recent Check run, so Apply and later reads act on that run's
 * document.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using DDFCreator.HelpClass;
using DDFCreator.Utils;
using Xunit;

namespace DDFCreator.Tests
{
    /// <summary>
    /// The rules of the check (Check_DDF, CheckNode, CheckAttribute) and their repairs.
    /// </summary>
    [Collection("Program")]
    public class ValidatorTests
    {
        private ProgramFixture program;
        /// <summary>
        /// Document loaded by the latest Check call; Apply changes this instance, and a new Check
        /// replaces it.
        /// </summary>
        private XMLUtil ddf;
        /// <summary>
        /// Checker of the latest Check call; applyChanges, reset and endCheck act on the findings
        /// it has gathered.
        /// </summary>
        private Check_DDF check;

        public ValidatorTests(ProgramFixture fixture)
        {
            program = fixture;
        }

        /// <summary>
        /// Checks the document as ParseDDFUtil does: every element after its children, the root last.
        /// </summary>
        private List<CheckNode> Check(string form, string channels = "", string code = "")
        {
            // Every call overwrites the same temp file, so each Check starts from a fresh document
            // built from its arguments.
            string file = Path.Combine(Path.GetTempPath(), "check.xml");
            // The form, channels and code arguments are pasted in as raw markup, so they must be
            // well-formed XML fragments.
            File.WriteAllText(file, "<device image=\"Light.gif\"><channels>" + channels + "</channels><code>" + code
                + "</code><form width=\"200\" height=\"300\">" + form + "</form></device>");
            ddf = new XMLUtil(program.Main.Save, program.Main.Language, null);
            // The element utility is set after construction because it needs the finished XMLUtil
            // instance.
            ddf.setElementUtil(new ElementUtil(program.Main, ddf, program.Main.Save, program.Main.Language));
            ddf.loadDDF(new PathElement(file));
            check = new Check_DDF(ddf, program.Main.Language);
            // Walk checks all descendants first, so the root is checked only after everything
            // below it.
            Walk(ddf.getRootNode());
            check.checkNode(ddf.getRootNode());
            return check.endCheck();
        }

        private void Walk(XmlNode node)
        {
            // Only element children are visited; text nodes inside elements never reach checkNode
            // from here.
            foreach (XmlNode child in node.ChildNodes)
                if (child.NodeType == XmlNodeType.Element)
                {
                    // Recursing before checkNode gives post-order: for device/form/slider, slider
                    // is checked before form and form before device.
                    Walk(child);
                    check.checkNode(child);
                }
        }

        private static CheckAttribute Attribute(List<CheckNode> result, string node, string attribute)
        {
            // Single throws unless exactly one finding has that element name and exactly one of
            // its attribute findings has that name, so the helper also asserts uniqueness.
            return result.Single(n => n.Node.Name == node).getAttributes().Single(a => a.Attribute.Name == attribute);
        }

        private void Apply(List<CheckNode> result)
        {
            foreach (CheckNode node in result)
            {
                // Both each node and each attribute finding are flagged, so applyChanges carries
                // out every finding with the Option it holds.
                node.ApplyChange = true;
                foreach (CheckAttribute attribute in node.getAttributes())
                    attribute.ApplyChange = true;
            }
            check.applyChanges();
        }

        [Fact]
        public void UnknownAndMisplacedElementsAreDeletedOrMoved()
        {
            program.Run(() =>
            {
                // The form holds one unknown element and three elements that do not belong there;
                // only the function is expected to be moved rather than deleted.
                var result = Check("<blink /><dropdown top=\"0\" left=\"0\" /><item caption=\"x\" value=\"0\" />"
                    + "<function name=\"a\" channel=\"0\" minvalue=\"0\" maxvalue=\"255\" fade=\"yes\" />");
                Assert.Equal(CheckNode.CheckState.Delete, result.Single(n => n.Node.Name == "blink").state);
                Assert.Equal(CheckNode.CheckState.Delete, result.Single(n => n.Node.Name == "dropdown").state);
                Assert.Equal(CheckNode.CheckState.Delete, result.Single(n => n.Node.Name == "item").state);
                CheckNode function = result.Single(n => n.Node.Name == "function");
                Assert.Equal(CheckNode.CheckState.Move, function.state);
                Apply(result);
                // The function now sits under channels and the form is empty, which shows that the
                // deletions and the move both ran.
                Assert.Equal("channels", ddf.getNode("function").ParentNode.Name);
                Assert.Empty(ddf.getNode("form").ChildNodes);
            });
        }

        [Fact]
        public void AttributeFindingsOfferTheirRepairs()
        {
            program.Run(() =>
            {
                var result = Check("<slider top=\"x\" left=\"\" width=\"180\" height=\"40\" endvalue=\"255\" size=\"3\" />"
                    + "<colorpicker top=\"0\" left=\"0\" width=\"120\" channel1=\"0\" channel2=\"0\" channel3=\"0\" mode=\"rgb\" layout=\"3\" />",
                    "<function name=\"a\" channel=\"0\" minvalue=\"0\" maxvalue=\"255\" fade=\"yes\" />");
                Assert.Equal(CheckAttribute.AttributeState.IntegerRequested, Attribute(result, "slider", "top").state);
                Assert.Equal(CheckAttribute.AttributeState.Empty, Attribute(result, "slider", "left").state);
                CheckAttribute size = Attribute(result, "slider", "size");
                // For size only deletion is offered, with neither a default value nor user input.
                Assert.True(size.optionDelete && !size.optionDefault && !size.optionUser);
                CheckAttribute start = Attribute(result, "slider", "startvalue");
                // An attribute the slider lacks still gets a finding, reported as NonExisting and
                // offering a default.
                Assert.Equal(CheckAttribute.AttributeState.NonExisting, start.state);
                Assert.True(start.optionDefault);
                Assert.Equal(CheckAttribute.AttributeState.IntegerWrong, Attribute(result, "colorpicker", "layout").state);

                Attribute(result, "slider", "top").Option = CheckElement.OptionState.User;
                Attribute(result, "slider", "top").NewValue = "20";
                Attribute(result, "slider", "left").Option = CheckElement.OptionState.User;
                Attribute(result, "slider", "left").NewValue = "10";
                size.Option = CheckElement.OptionState.Delete;
                start.Option = CheckElement.OptionState.Default;
                Attribute(result, "colorpicker", "layout").Option = CheckElement.OptionState.User;
                Attribute(result, "colorpicker", "layout").NewValue = "2";
                Apply(result);
                XmlNode slider = ddf.getNode("slider");
                Assert.Equal("20", slider.Attributes["top"].Value);
                Assert.Null(slider.Attributes["size"]);
                // The Default option added startvalue with the value 0.
                Assert.Equal("0", slider.Attributes["startvalue"].Value);
                // Rechecking the repaired form and channels markup gives no findings at all, so
                // each repair left valid content.
                Assert.Empty(Check(ddf.getNode("form").InnerXml, ddf.getNode("channels").InnerXml));
            });
        }

        [Fact]
        public void ChannelsActionsAndNamesAreCheckedAcrossTheDocument()
        {
            program.Run(() =>
            {
                // Two controls share the name n. The command points at a procedure that does not
                // exist, while the onoff uses reset and the code defines RESET.
                var result = Check("<command top=\"0\" left=\"0\" caption=\"C\" action=\"missing\" name=\"n\" />"
                    + "<onoff top=\"20\" left=\"0\" name=\"n\" action=\"reset\" />",
                    "<function name=\"a\" channel=\"0\" minvalue=\"0\" maxvalue=\"255\" fade=\"yes\" />"
                    + "<function name=\"b\" channel=\"2\" minvalue=\"0\" maxvalue=\"255\" fade=\"yes\" />",
                    "<procedure name=\"RESET\">x</procedure>");
                // Only the second function is reported, with its channel 2 as its single finding,
                // since channel 0 is already in use.
                CheckAttribute channel = result.Single(n => n.Node.Name == "function").getAttributes().Single();
                Assert.Equal(CheckAttribute.AttributeState.ChannelWrong, channel.state);
                Assert.Equal("2", channel.Attribute.Value);
                Assert.Equal(CheckAttribute.AttributeState.ProcedureNotFound, Attribute(result, "command", "action").state);
                Assert.DoesNotContain(result, n => n.Node.Name == "onoff" && n.getAttributes().Any(a => a.Attribute.Name == "action"));
                Assert.Equal(CheckAttribute.AttributeState.NameDouble, Attribute(result, "command", "name").state);

                // Default renumbers the channel to 1, following channel 0, and renames the second
                // n to n1.
                channel.Option = Attribute(result, "command", "name").Option = CheckElement.OptionState.Default;
                Apply(result);
                Assert.Equal("1", channel.Attribute.Value);
                Assert.Equal("n1", ddf.getValue("command", "name"));
            });
        }

        [Fact]
        public void TextInsideAnElementIsRemoved()
        {
            program.Run(() =>
            {
                // Text inside the label is reported on the label's finding through
                // innerTextChange.
                var result = Check("<label caption=\"L\" top=\"0\" left=\"0\">text</label>");
                Assert.True(result.Single().innerTextChange);
                // Ein Textknoten bringt keinen Befund, auch nicht den des Elements davor
                XmlNode label = ddf.getNode("label");
                // reset drops the earlier findings, so endCheck below returns only what the three
                // checkNode calls produce.
                check.reset();
                check.checkNode(label.FirstChild);
                check.checkNode(label);
                check.checkNode(label.FirstChild);
                Assert.Single(check.endCheck());
                // The findings from before reset are still applied, and they remove the label's
                // text.
                Apply(result);
                Assert.Equal("", ddf.getNode("label").InnerText);
                // Ein neuer Innertext ersetzt die vorhandenen Textelemente
                result = Check("<label caption=\"L\" top=\"0\" left=\"0\">text</label>");
                result.Single().newInnerText = "neu";
                Apply(result);
                Assert.Equal("neu", ddf.getNode("label").InnerText);
            });
        }
    }
}
