/*
 * Keeps an undo table of XML node snapshots grouped into steps and rolls back the newest step. The
 * first entry of a step has hasNext false and each later entry has true, so those markers separate
 * the steps. record opens and closes a step, and add appends a snapshot taken before an edit.
 * Count counts the markers, and restore pops entries from the end until it has undone one marker.
 */
using System.Collections.Generic;
using System.Xml;
using DDFCreator.HelpClass;

namespace DDFCreator.Utils
{
    /// <summary>
    /// Rückgängig-Tabelle einer DDF. Zwischen record(true) und record(false) gesammelte
    /// Änderungen bilden einen Schritt, restoreBack nimmt den letzten Schritt ganz zurück.
    /// </summary>
    public class BackupUtil
    {
        public enum BackupType { Change, Add, Delete }

        private List<BackElement> table = new List<BackElement>();
        /// <summary>
        /// This is non-null while a step is open. add uses it to tell a grouped call from a single
        /// one, and every entry of the step gets this same instance.
        /// </summary>
        private KeyClass stepKey = null;
        private int stepStart = 0;

        /// <summary>
        /// Öffnet (true) oder schließt (false) einen Schritt.
        /// </summary>
        public void record(bool start)
        {
            if (start)
            {
                stepKey = new KeyClass();
                stepStart = table.Count;
                return;
            }
            // Attributänderungen, die nichts geändert haben, fallen weg
            for (int i = table.Count - 1; i >= stepStart; i--)
            {
                BackElement e = table[i];
                // A Change entry whose copies still equal the node's current attributes would undo
                // nothing, so it is removed. Add and Delete entries always stay.
                e.setSame(e.getChange() == BackupType.Change && sameAttributes(e.getChangedNode(), e.getChangedAttributes()));
                if (e.getSame())
                    table.RemoveAt(i);
            }
            // der erste verbliebene Eintrag beginnt den Schritt
            if (table.Count > stepStart && table[stepStart].getHasNext())
            {
                BackElement first = table[stepStart];
                // If the former first entry was removed, the next one is rebuilt with hasNext
                // false so the step keeps its marker; for example, [F, T, T] with the first entry
                // dropped becomes [F, T].
                table[stepStart] = element(first.getChangedNode(), first.getChangedAttributes(), first.getChange(), first.getRootNode(), false, first.key);
            }
            stepKey = null;
        }

        /// <summary>
        /// Merkt sich einen Knoten, bevor er geändert, eingefügt oder gelöscht wird.
        /// </summary>
        public void add(XmlNode node, BackupType change)
        {
            // Without an open step, the entry forms a step of its own, opened and closed around
            // it.
            bool single = stepKey == null;
            if (single)
                record(true);
            // The parent is captured now, which is why a node must be added before it is detached.
            table.Add(element(node, node.Attributes, change, node.ParentNode, table.Count > stepStart, stepKey));
            if (single)
                record(false);
        }

        public int Count
        {
            get
            {
                int steps = 0;
                foreach (BackElement e in table)
                    if (!e.getHasNext())
                        steps++;
                return steps;
            }
        }

        /// <summary>
        /// Nimmt den letzten Schritt zurück.
        /// </summary>
        public void restore()
        {
            bool hasNext = true;
            // For example, a step [F, T, T] is undone newest first: the two T entries, then the F
            // entry, which ends the loop. An empty table does nothing.
            while (hasNext && table.Count > 0)
            {
                BackElement e = table[table.Count - 1];
                table.RemoveAt(table.Count - 1);
                hasNext = e.getHasNext();
                XmlNode node = e.getChangedNode();
                switch (e.getChange())
                {
                    case BackupType.Change:
                        node.Attributes.RemoveAll();
                        foreach (XmlAttribute att in e.getChangedAttributes())
                            node.Attributes.Append((XmlAttribute)att.Clone());
                        break;
                    case BackupType.Add:
                        if (node.ParentNode != null)
                            node.ParentNode.RemoveChild(node);
                        break;
                    case BackupType.Delete:
                        // The node returns as the last child of the saved parent.
                        e.getRootNode().AppendChild(node);
                        break;
                }
            }
        }

        private static bool sameAttributes(XmlNode node, XmlAttributeCollection old)
        {
            // The counts must be equal and every old name must be present with the same value. For
            // example, old {left=5} matches current {left=5}, but not {left=6} or {left=5, top=1}.
            if (node.Attributes.Count != old.Count)
                return false;
            foreach (XmlAttribute att in old)
            {
                XmlAttribute now = node.Attributes[att.Name];
                if (now == null || now.Value != att.Value)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Ein Eintrag mit Kopien der Attribute.
        /// </summary>
        private static BackElement element(XmlNode node, XmlAttributeCollection attributes, BackupType change, XmlNode root, bool hasNext, KeyClass key)
        {
            BackElement e = new BackElement(node, change, root, hasNext, key);
            foreach (XmlAttribute att in attributes)
                e.insertAttribute((XmlAttribute)att.Clone());
            return e;
        }
    }
}
