/*
 * Records one backed-up change to an XML node. It holds the changed node, a BackupUtil.BackupType,
 * a root node, a KeyClass key, a hasNext flag, a same flag and a separate attribute collection
 * that callers fill through insertAttribute. All state sits in fields that get and set methods
 * read and replace; the class applies nothing itself.
 */
using System.Linq;
using System.Xml;
using DDFCreator.Utils;

namespace DDFCreator.HelpClass
{
    public class BackElement
    {
        private XmlNode changedNode;
        private XmlNode rootNode;
        private XmlAttributeCollection changedAttributes;
        private BackupUtil.BackupType change;
        public KeyClass key;
        private bool same = false;
        private bool hasNext = false;

        public BackElement(XmlNode changedNode, BackupUtil.BackupType change, XmlNode rootNode, bool hasNext, KeyClass newKey)
        {
            // Cloning first means RemoveAll empties only the copy's collection, so changedNode
            // keeps its attributes and changedAttributes starts empty; changedNode must have an
            // attribute collection, as elements do.
            this.changedAttributes = changedNode.Clone().Attributes;
            this.changedAttributes.RemoveAll();
            this.changedNode = changedNode;
            this.change = change;
            this.rootNode = rootNode;
            this.hasNext = hasNext;
            this.key = newKey;
        }

        public void insertAttribute(XmlAttribute newAttribute)
        {
            this.changedAttributes.Append(newAttribute);
        }

        public XmlAttributeCollection getChangedAttributes()
        {
            return this.changedAttributes;
        }

        public XmlNode getRootNode()
        {
            return this.rootNode;
        }

        public void setRootNode(XmlNode newRoot)
        {
            this.rootNode = newRoot;
        }

        public XmlNode getChangedNode()
        {
            return this.changedNode;
        }

        public void setSame(bool setTo)
        {
            this.same = setTo;
        }

        public bool getSame()
        {
            return this.same;
        }

        public BackupUtil.BackupType getChange()
        {
            return this.change;
        }

        public bool getHasNext()
        {
            return this.hasNext;
        }

        public void setChangedNode(XmlNode newChangedNode)
        {
            this.changedNode = newChangedNode;
        }
    }
}
