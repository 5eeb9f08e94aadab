/*
 * Describes one grid column: its header name, whether it is read-only, and an optional source data
 * slot.
 */
namespace Wizard.Info
{
    public class ColumnInfo
    {
        private ControlInfo.DataIndex o_source;
        private bool x_HasSource = false;
        private bool x_ReadOnly = false;
        private string s_Name;

        public ColumnInfo(ControlInfo.DataIndex index, bool hasIndex, bool readOnly, string name)
        {
            o_source = index;
            // The caller supplies this flag; GridViewInfo sets it from whether the Source
            // attribute text was non-empty.
            x_HasSource = hasIndex;
            x_ReadOnly = readOnly;
            s_Name = name;
        }

        #region Properties

        public bool HasSource
        {
            get { return x_HasSource; }
        }
        public bool ReadOnly
        {
            get { return x_ReadOnly; }
        }
        public string Name
        {
            get { return s_Name; }
        }
        public ControlInfo.DataIndex Source
        {
            get { return o_source; }
        }

        #endregion
    }
}
