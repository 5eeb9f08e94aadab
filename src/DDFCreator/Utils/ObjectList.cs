/*
 * Maps each XML node of a form to the control built for it and adds those controls to the form.
 * clearAll empties only the map and leaves the form's controls in place.
 */
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using DDFCreator.Controls;
using DDFCreator.OtherWindows;

namespace DDFCreator.Utils
{
    public class ObjectList
    {
        // Schlüssen ist ein XmlNode, values dazu sind Controls vom Typ IDDFControl
        private Dictionary<XmlNode, IDDFControl> ListNodeKey;
        private DDFForm form;


        public ObjectList(DDFForm myForm)
        {
            ListNodeKey = new Dictionary<XmlNode, IDDFControl>();
            form = myForm;
        }

        public void AddToList(IDDFControl control, XmlNode node)
        {
            // Adding the same node twice throws, because Dictionary.Add rejects duplicate keys.
            ListNodeKey.Add(node, control);
        }

        public IDDFControl getByNode(XmlNode node)
        {
            // An unknown node throws KeyNotFoundException instead of returning null.
            return ListNodeKey[node];
        }

        public void AddControlToForm(Control cont)
        {
            form.Controls.Add(cont);
        }
        
        public void clearAll()
        {
            ListNodeKey.Clear();
        }

        public void AddAllControlsToForm()
        {
            foreach (IDDFControl cont in ListNodeKey.Values)
            {
                if (cont is Control) { form.Controls.Add((Control)cont); }
            }
        }
    }
}
