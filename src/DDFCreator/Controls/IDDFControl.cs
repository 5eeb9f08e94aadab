using System.Windows.Forms;
using System.Xml;
using DDFCreator.Utils;

namespace DDFCreator.Controls
{
    /// <summary>
    /// Schnittstelle aller Controls, die ein Element des form-Knotens einer DDF darstellen.
    /// </summary>
    public interface IDDFControl
    {
        void openSettingsMenu(XMLUtil ddf, MultiLanguageHelper language, SettingsSaveHelper save, bool clear);
        void moveControlX(int newX);
        void moveControlY(int newY);
        void markControl(bool selfInput);
        void demarkControl(bool selfErase);
        bool isMarked();
        XmlNode getXmlNode();
        bool getPositionChanged();
        IDDFControl containsControl(Control searchControl);
        void removeRectangle();
        void drawRectangle();
        bool isDeletable();
        bool hasProperties();
        /// <summary>
        /// Wie oft das Control in einer DDF vorkommen darf, -1 für unbegrenzt.
        /// </summary>
        int maxCountInDDF();
        void getHelpControlSize();
    }
}
