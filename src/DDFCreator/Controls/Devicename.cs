using System.Xml;
using DDFCreator.Utils;

namespace DDFCreator.Controls
{
    /// <summary>
    /// Class for devicename: a label like the device address, which shows the name of the device.
    /// Contrain: Only one time possible in ddf.
    /// Possible actions: Move
    /// </summary>
    public class Devicename : Deviceadress
    {
        public Devicename(XmlNode node, MultiLanguageHelper language, ElementUtil elem)
            : base(node, language, elem)
        {
            this.Text = language.GetTranslation("stringDeviceName");
        }
    }
}
