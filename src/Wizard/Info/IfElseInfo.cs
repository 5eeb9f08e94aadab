/*
 * One branch of an if/else action: a value, a value to compare it with, and a flag marking the
 * else branch, plus the slots copied from a base ControlInfo.
 */
namespace Wizard.Info
{
    public class IfElseInfo : ControlInfo
    {
        private string s_Value;
        private string s_CompareValue;

        private bool x_isElse = false;

        public IfElseInfo(string Value, string CompVal, bool isElse, ControlInfo info) : base(info.ControlID, info.StepID, info.StepKey, info.Source.ToString(), info.Dest.ToString())
        {
            s_Value = Value;
            s_CompareValue = CompVal;
            x_isElse = isElse;
        }

        public string CompareValue
        {
            get { return s_CompareValue; }
        }

        public string Value
        {
            get { return s_Value; }
        }

        public bool IsElse
        {
            get { return x_isElse; }
        }
    }
}
