/*
 * Dropdown whose entries are owner-drawn. The constructor builds color and icon lists that run
 * parallel to the captions the base class already loaded, and DrawItem paints each entry as a
 * square swatch or icon followed by its caption.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using DDFCreator.Utils;

namespace DDFCreator.Controls {
    /// <summary>
    /// Dropdown whose items have a color or an icon: each entry is drawn with its color and icon.
    /// </summary>
    public class ImageDropdown : Dropdown {
        private List<Color> colors = new List<Color>();
        private List<Image> icons = new List<Image>();

        public ImageDropdown(XmlNode node, ElementUtil elem, XMLUtil ddf, SettingsSaveHelper save)
            : base(node, elem) {
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DrawItem += new DrawItemEventHandler(ImageDropdown_DrawItem);

            foreach (XmlNode item in node.ChildNodes) {
                // Same filter as the base constructor, so index i of colors and icons matches
                // Items[i]. Both lists get an entry even when parsing fails.
                if (!item.NodeType.Equals(XmlNodeType.Element) || item.Attributes["caption"] == null) continue;
                Color color = Color.Empty;
                Image icon = null;
                // One try covers both values: a bad color string such as "#12" throws before the
                // icon is loaded, which leaves Color.Empty and no icon for that entry.
                try {
                    if (item.Attributes["color"] != null) {
                        string colorstring = item.Attributes["color"].InnerText;
                        color = Color.FromArgb(Convert.ToInt32(colorstring.Substring(1, 2), 16),
                            Convert.ToInt32(colorstring.Substring(3, 2), 16), Convert.ToInt32(colorstring.Substring(5, 2), 16));
                    }
                    if (item.Attributes["icon"] != null) {
                        string iconName = item.Attributes["icon"].InnerText;
                        icon = ddf.zipUtil.loadImage(iconName, ElementUtil.cdDotDot(save.GetSetting("imageFolderPath")) + "\\Icons\\" + iconName, "icons");
                    }
                } catch (Exception ex) {
                    Console.WriteLine("ImageDropdown, Konstruktor: " + ex.Message);
                }
                colors.Add(color);
                icons.Add(icon);
            }
        }

        private void ImageDropdown_DrawItem(object sender, DrawItemEventArgs e) {
            e.DrawBackground();
            // For index -1, or an index past the parallel lists, only the background is drawn.
            if (e.Index < 0 || e.Index >= colors.Count) return;
            // The square is the item height minus 2, inset by 1 pixel: a 15-pixel item gives a 13
            // by 13 box. The icon is drawn over the color, and the caption starts 3 pixels right
            // of the box.
            Rectangle box = new Rectangle(e.Bounds.Left + 1, e.Bounds.Top + 1, e.Bounds.Height - 2, e.Bounds.Height - 2);
            if (!colors[e.Index].IsEmpty) {
                using (Brush brush = new SolidBrush(colors[e.Index])) e.Graphics.FillRectangle(brush, box);
            }
            if (icons[e.Index] != null) e.Graphics.DrawImage(icons[e.Index], box);
            using (Brush text = new SolidBrush(e.ForeColor))
                e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, text, box.Right + 3, e.Bounds.Top);
        }
    }
}
