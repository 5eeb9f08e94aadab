/*
 * Extends ControlInfo with grid settings: whether the user may add rows, and a list of column
 * descriptions. Columns are appended one at a time from XML nodes through AddCollumn, and
 * WizardGridView creates its columns in that list order.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Wizard.Info
{
    public class GridViewInfo : ControlInfo
    {
        private bool x_userAddLine;

        private List<ColumnInfo> columnInfo = new List<ColumnInfo>();

        public GridViewInfo(string userAddLine, ControlInfo info)
            : base(info.ControlID, info.StepID, info.StepKey, info.Source.ToString(), info.Dest.ToString())
        {
            // The check ignores case, so "True" and "TRUE" both count; any other text means false.
            x_userAddLine = userAddLine.ToLower().Equals("true");
        }

        public List<ColumnInfo> Columns
        {
            get { return columnInfo; }
        }
        public bool UserAddLine
        {
            get { return x_userAddLine; }
        }

        public void AddCollumn(XmlNode node)
        {
            // Missing attributes become empty text, which gives a column with no source that is
            // not read-only.
            string src = node.Attributes["Source"] != null ? node.Attributes["Source"].InnerText : "";
            string read = node.Attributes["ReadOnly"] != null ? node.Attributes["ReadOnly"].InnerText : "";
            string name = node.InnerText != null ? node.InnerText : "Kein Text";

            DataIndex index = parseString(src);
            columnInfo.Add(new ColumnInfo(index, src != "", read.ToLower().Equals("true"), name));
        }
    }
}
