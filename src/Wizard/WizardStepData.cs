/*
 * Holds one object value that steps and actions share through the wizard's data lookup. Data and
 * DataObject read and write the same field, so a change through either name shows through the
 * other, and DataType reports Object whatever the value is.
 */
using System;

namespace Wizard
{
    public class WizardStepData
    {
        private Object o_Data;

        public Object Data
        {
            get { return o_Data; }
            set { o_Data = value; }
        }

        public Type DataType
        {
            get
            {
                return typeof( Object );
            }
        }

        public Object DataObject
        {
            get
            {
                return o_Data;
            }
            set
            {
                o_Data = value;
            }
        }
    }
}
