/*
 * Colorpicker property dialog: the base rows cover the name, three channels, mode, layout and
 * position, and checkInput adds a layout rule after the base checks.
 */
using System.Xml;
using DDFCreator.Utils;

namespace DDFCreator.ControlWindows
{
    /// <summary>
    /// Eigenschaftsfenster für ein Colorpicker-Element.
    /// </summary>
    public class Eigen_Colorpicker : AttributeDialog
    {
        public Eigen_Colorpicker(XmlNode newNode, XMLUtil newDDF, MultiLanguageHelper newLanguage)
            : base(newNode, newDDF, newLanguage, "colorpickerPropertiesHeadline",
                new string[] { "name", "channel1", "channel2", "channel3", "mode", "layout", "top", "left", "width", "height" },
                new string[] { "channel1", "channel2", "channel3", "mode", "top", "left", "width" },
                new string[] { "channel1", "channel2", "channel3", "layout", "top", "left", "width", "height" })
        {
        }

        /// <summary>
        /// Das Layout ist 1 oder 2.
        /// </summary>
        protected override bool checkInput()
        {
            if (!base.checkInput())
                return false;
            string layout = textBoxes["layout"].Text;
            // This runs after the base checks, so layout is already empty or a non-negative
            // integer. The exact string test still rejects "3", and also "01", which parsed fine.
            if (!layout.Equals("") && !layout.Equals("1") && !layout.Equals("2"))
                return error("messageBoxLayout1Or2");
            return true;
        }
    }
}
