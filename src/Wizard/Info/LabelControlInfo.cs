using System;

namespace Wizard.Info
{
    public class LabelControlInfo : ControlInfo
    {
        private int i_Depending;

        public LabelControlInfo(string depending, ControlInfo info)
            : base(info.ControlID, info.StepID, info.StepKey, info.Source.ToString(), info.Dest.ToString())
        {
            // A non-numeric value makes Convert.ToInt32 throw; IsDepending is true for any value
            // of 0 or above.
            if (depending != "")
                Depending = Convert.ToInt32(depending);
            else
                Depending = -1;
        }

        public int Depending
        {
            get { return i_Depending; }
            set { i_Depending = value; }
        }

        public bool IsDepending
        {
            get { return Depending >= 0; }
        }
    }
}
