/*
 * Holds a control's IDs and its source and destination data slots, parsed from text. A slot is
 * written as "key.index", or as just "index", in which case the control's own step key is used. A
 * destination may instead be "Step" or "StepRelativ". DataIndex.ToString produces the same forms,
 * which the derived info classes rely on to copy a base ControlInfo through this constructor.
 */
using System;

namespace Wizard.Info
{
    public class ControlInfo
    {
        public struct DataIndex
        {
            public bool DestIsStep;
            public bool StepRelativ;
            public bool HasIndex;
            public string StepKey;
            public int ListIndex;

            public override string ToString()
            {
                // The step flags take precedence; a slot without HasIndex prints as empty text,
                // which parses back to an empty slot.
                if (DestIsStep && !StepRelativ) return "Step";
                else if (DestIsStep && StepRelativ) return "StepRelativ";
                else if (!HasIndex) return "";
                return StepKey + "." + ListIndex;
            }
        }

        private int i_ID;
        private int i_StepID;
        private string s_StepKey;

        private DataIndex o_Source;
        private DataIndex o_Dest;

        public ControlInfo(int ControlID, int StepID, string StepKey, string source, string dest)
        {
            i_ID = ControlID;
            i_StepID = StepID;
            s_StepKey = StepKey;

            // For the two step forms, StepKey and ListIndex keep their defaults.
            if (dest.Equals("Step"))
                o_Dest.DestIsStep = true;
            else if (dest.Equals("StepRelativ"))
            {
                o_Dest.DestIsStep = true;
                o_Dest.StepRelativ = true;
            }
            else
                o_Dest = parseString(dest);

            // HasIndex is true for any non-empty text, Step and StepRelativ included; e.g.
            // "Order.2" gives StepKey Order, ListIndex 2 and HasIndex true.
            o_Dest.HasIndex = dest != "";
            o_Source = parseString(source);
            o_Source.HasIndex = source != "";
        }

        public int ControlID
        {
            get { return i_ID; }
        }
        public int StepID
        {
            get { return i_StepID; }
        }
        public string StepKey
        {
            get { return s_StepKey; }
        }
        public DataIndex Source
        {
            get { return o_Source; }
        }
        public DataIndex Dest
        {
            get { return o_Dest; }
        }

        /// <summary>
        /// Text with more than one dot, such as "a.b.c", leaves the slot at its defaults, and a
        /// non-numeric index makes Convert.ToInt32 throw. HasIndex is left false, so callers set
        /// it.
        /// </summary>
        public DataIndex parseString(string s)
        {
            DataIndex retValue = new DataIndex();

            if (s != "")
            {
                char[] seperators = { '.' };
                string[] split = s.Split(seperators);

                if (split.Length == 1)
                {
                    // Reads the StepKey property, so the constructor must assign s_StepKey before
                    // parsing.
                    retValue.StepKey = StepKey;
                    retValue.ListIndex = Convert.ToInt32(split[0]);
                }
                else
                    if (split.Length == 2)
                    {
                        retValue.StepKey = split[0];
                        retValue.ListIndex = Convert.ToInt32(split[1]);
                    }
            }
            return retValue;
        }
    }
}
