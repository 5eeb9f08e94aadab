/*
 * Describes a wizard action, built from a base ControlInfo whose slots are copied by passing their
 * text form back through the base constructor. The delegate string either names a built-in action,
 * Move or IfElse, or is parsed as a data slot. IfElse branches are collected in a list that
 * callers fill through IfElseInfos.
 */
using System;
using System.Collections.Generic;

namespace Wizard.Info
{
    public class ActionInfo : ControlInfo
    {
        public enum CommonActions
        {
            Unknown = 0,
            Move = 1,
            IfElse = 2,
        }

        private DataIndex o_Delegate;
        private CommonActions e_action = CommonActions.Unknown;
        private List<IfElseInfo> o_ifElseInfos = new List<IfElseInfo>();
        private int i_Startinfo;

        public ActionInfo(string deleg, int startInfo, ControlInfo info)
            : base(info.ControlID, info.StepID, info.StepKey, info.Source.ToString(), info.Dest.ToString())
        {
            // Any other text, including empty, is parsed as a slot and Action stays Unknown; empty
            // text gives a slot with HasIndex false, and a non-numeric index makes Convert.ToInt32
            // throw.
            switch (deleg)
            {
                case "Move":
                    e_action = CommonActions.Move;
                    break;
                case "IfElse":
                    e_action = CommonActions.IfElse;
                    break;
                default:
                    o_Delegate = parseString(deleg);
                    o_Delegate.HasIndex = deleg != "";
                    break;
            }
            i_Startinfo = startInfo;
        }

        #region Properties

        public DataIndex Delegate
        {
            get { return o_Delegate; }
        }

        public CommonActions Action
        {
            get { return e_action; }
        }

        public List<IfElseInfo> IfElseInfos
        {
            get { return o_ifElseInfos;  }
        }

        public int StartInfo
        {
            get { return i_Startinfo; }
        }

        #endregion


    }
}
