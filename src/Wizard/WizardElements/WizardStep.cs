/*
 * Base class for wizard steps built from XML nodes; the steps are linked both ways through Next
 * and Before. PerformStep clears the wizard form, points the form's Next and Back buttons at this
 * step, lets the wizard show the step and runs the actions whose Start value has bit 1 set.
 * NextStep runs the actions with bit 2 set, since they can change NextStepNumber, then walks the
 * links to the step with that ID and either shows it or ends the wizard. Actions read and write
 * the WizardStepData entries that wBase.GetData returns for a step key and list index, or redirect
 * navigation through SetDestStep.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Wizard;
using Wizard.Controls;
using Wizard.Info;

namespace Wizard.WizardElements
{
    public abstract class WizardStep
    {
        #region Declarations

        public const int LEFTOFFSET = 10;
        private string s_StepKey;

        private WizardStep o_Next = null;
        private WizardStep o_Before = null;
        private int i_ID = 0;
        /// <summary>
        /// The step number to go to next. PerformStep sets a default and actions may change it.
        /// </summary>
        private int i_NextStep = 0;

        private List<IWizardControl> o_Controls = new List<IWizardControl>();
        /// <summary>
        /// Labels shown beside another control; they are kept out of Controls.
        /// </summary>
        private List<WizardLabel> o_DependendLabels = new List<WizardLabel>();

        private List<ActionInfo> o_Actions = new List<ActionInfo>();

        private String s_Headline = "";
        private String s_HelpText = "";
        private ButtonInfo o_NextButtonInfo = new ButtonInfo();
        private ButtonInfo o_BeforeButtonInfo = new ButtonInfo();

        protected WizardBase wizardBase;

        #endregion

        #region Las befehle

        /// <summary>
        /// StepID and StepKey are set before the children are parsed because
        /// GenerateBaseControlInfo copies both into every ControlInfo.
        /// </summary>
        public WizardStep( XmlNode stepNode, WizardBase wBase )
        {
            wizardBase = wBase;
            // The node name's characters after the first four are parsed as the step ID. A
            // four-character prefix followed by 12 gives ID 12, and a non-numeric suffix throws a
            // FormatException.
            this.StepID = Convert.ToInt32( stepNode.Name.Substring( 4 ) );

            // The DataKey attribute, or an empty string if it is missing. It is passed to
            // AddStepPerformed and into every ControlInfo.
            this.StepKey = stepNode.Attributes[ "DataKey" ] != null ? stepNode.Attributes[ "DataKey" ].InnerText : "";

            foreach ( XmlNode node in stepNode.ChildNodes )
            {
                if ( node.NodeType == XmlNodeType.Element )
                {
                    switch ( node.Name )
                    {
                        case "HelpText":
                            this.HelpText = node.InnerText ?? "";
                            break;
                        case "Action":
                            BuildAction( node );
                            break;
                        case "ButtonBefore":
                            FillBeforeButtonInfo( node );
                            break;
                        case "ButtonNext":
                            FillNextButtonInfo( node );
                            break;
                        default: break;
                    }
                }
            }
        }

        /// <summary>
        /// Delegate and Start are required: a missing one makes the attribute lookup null and the
        /// access throws. Start is a bit mask checked by PerformeActions: 1 runs the action when
        /// the step is shown, 2 runs it on Next, and 3 runs it at both.
        /// </summary>
        protected void BuildAction( XmlNode aNode )
        {
            string delegateName = aNode.Attributes[ "Delegate" ].InnerText;
            int startinfo = Convert.ToInt32( aNode.Attributes[ "Start" ].InnerText );
            ActionInfo actionInfo = new ActionInfo( delegateName, startinfo, GenerateBaseControlInfo( aNode ) );

            this.Actions.Add( actionInfo );

            // If and Else children are read only for IfElse actions, and their document order is
            // kept for evaluation.
            if ( actionInfo.Action == ActionInfo.CommonActions.IfElse )
            {
                foreach ( XmlNode node in aNode.ChildNodes )
                {
                    if ( node.NodeType == XmlNodeType.Element && ( node.Name.Equals( "If" ) || node.Name.Equals( "Else" ) ) )
                    {
                        // Value and CompareValue default to empty strings when missing.
                        string m_Value = node.Attributes[ "Value" ] != null ? node.Attributes[ "Value" ].InnerText : "";
                        string m_CompareValue = node.Attributes[ "CompareValue" ] != null ? node.Attributes[ "CompareValue" ].InnerText : "";

                        IfElseInfo ifElseInfo = new IfElseInfo( m_Value, m_CompareValue, node.Name.Equals( "Else" ), GenerateBaseControlInfo( node ) );
                        actionInfo.IfElseInfos.Add( ifElseInfo );
                    }
                }
            }
        }

        #endregion

        #region Props

        public WizardStep Next
        {
            get { return o_Next; }
            set { o_Next = value; }
        }

        public WizardStep Before
        {
            get { return o_Before; }
            set { o_Before = value; }
        }

        public ButtonInfo NextButtonInfo
        {
            get
            {
                return o_NextButtonInfo;
            }
        }

        public ButtonInfo BeforeButtonInfo
        {
            get
            {
                return o_BeforeButtonInfo;
            }
        }

        public int StepID
        {
            get { return i_ID; }
            set { i_ID = value; }
        }

        public String StepKey
        {
            get { return s_StepKey; }
            set { s_StepKey = value; }
        }

        public String Headline
        {
            get { return s_Headline; }
            set { s_Headline = value; }
        }

        public string HelpText
        {
            get { return s_HelpText; }
            set { s_HelpText = value; }
        }

        protected int NextStepNumber
        {
            get { return i_NextStep; }
            set
            {
                // Setting the step's own ID is ignored and the previous target is kept, so a step
                // cannot target itself. With StepID 4, assigning 4 leaves the value unchanged.
                if ( !( value == this.StepID ) ) i_NextStep = value;
            }
        }

        protected List<IWizardControl> Controls
        {
            get { return o_Controls; }
        }

        protected List<WizardLabel> DependendLabels
        {
            get { return o_DependendLabels; }
        }

        protected List<ActionInfo> Actions
        {
            get { return o_Actions; }
        }
        #endregion

        #region Dialog Funktionen

        #region Step Funktionen

        /// <summary>
        /// Actions run before the target is resolved because they can change NextStepNumber.
        /// Setting nextStep.Before to this step makes Back retrace the path actually taken, jumps
        /// included. When no step is found the wizard ends.
        /// </summary>
        protected void NextStep( WizardBase wBase )
        {
            PerformeActions( wBase, 2 );
            WizardStep nextStep = SetNextStep();

            if ( nextStep != null )
            {
                nextStep.Before = this;
                wBase.ActualStep = 1;
                wBase.AddStepPerformed( this.StepKey );
                nextStep.PerformStep( wBase );
            }
            else wBase.EndWizard( this );
        }

        /// <summary>
        /// On a step with no Before, Back does nothing.
        /// </summary>
        protected void LastStep( WizardBase wBase )
        {
            if ( this.Before != null )
            {
                wBase.ActualStep = -1;
                this.Before.PerformStep( wBase );
            }
        }

        /// <summary>
        /// An action runs when every bit of the filter is set in its Start value. With Start 3 and
        /// filter 2, 3 &amp; 2 = 2, so it runs.
        /// </summary>
        protected void PerformeActions( WizardBase wBase, int filter )
        {
            foreach ( ActionInfo aInfo in this.Actions )
            {
                if ( ( aInfo.StartInfo & filter ) == filter )
                {
                    // Actions of unknown kind run only when they name a delegate with an index;
                    // the other kinds are dispatched by their Action value.
                    if ( aInfo.Action == ActionInfo.CommonActions.Unknown && aInfo.Delegate.HasIndex )
                    {
                        PerformDelegateAction( wBase, aInfo );
                    }
                    else if ( aInfo.Action == ActionInfo.CommonActions.Move )
                    {
                        PerformMoveAction( wBase, aInfo );
                    }
                    else if ( aInfo.Action == ActionInfo.CommonActions.IfElse )
                    {
                        PerformIfElseAction( wBase, aInfo );
                    }
                }
            }
        }

        #region Actions
        /// <summary>
        /// The delegate itself is stored as a data object in the wizard data. It is called with the
        /// Source data object, and its result sets the navigation target, is written to the Dest
        /// entry, or is discarded.
        /// </summary>
        protected void PerformDelegateAction( WizardBase wBase, ActionInfo info )
        {
            WizardStepData d = wBase.GetData( info.Delegate.StepKey, info.Delegate.ListIndex );

            if ( d.DataObject != null && d.DataObject is WizardBase.ActionDelegate )
            {
                WizardBase.ActionDelegate del = (WizardBase.ActionDelegate) ( d.DataObject );
                WizardStepData s = wBase.GetData( info.Source.StepKey, info.Source.ListIndex );
                if ( info.Dest.DestIsStep )
                {
                    SetDestStep( del( s.DataObject ), info );
                }
                else
                {
                    if ( info.Dest.HasIndex )
                    {
                        WizardStepData dat = wBase.GetData( info.Dest.StepKey, info.Dest.ListIndex );
                        dat.DataObject = del( s.DataObject );
                    }
                    else
                    {
                        del( s.DataObject );
                    }
                }
            }
        }

        /// <summary>
        /// Copies the Source object reference into the Dest entry or uses it as the navigation
        /// target. Nothing happens when Source has no index.
        /// </summary>
        protected void PerformMoveAction( WizardBase wBase, ActionInfo info )
        {
            if ( info.Source.HasIndex )
            {
                WizardStepData source = wBase.GetData( info.Source.StepKey, info.Source.ListIndex );

                if ( info.Dest.DestIsStep )
                {
                    SetDestStep( source.DataObject, info );
                }
                else if ( info.Dest.HasIndex )
                {
                    WizardStepData dest = wBase.GetData( info.Dest.StepKey, info.Dest.ListIndex );

                    dest.DataObject = source.DataObject;
                }
            }
        }

        /// <summary>
        /// Works in two passes. The If entries are checked in order, and the first whose compare
        /// string equals the source's ToString wins. Only when none match does the first Else entry
        /// apply. With source "B" and Ifs comparing "A" then "B", the second If's Value is used. A
        /// null source does nothing.
        /// </summary>
        protected void PerformIfElseAction( WizardBase wBase, ActionInfo info )
        {
            if ( info.Source.HasIndex )
            {
                WizardStepData source = wBase.GetData( info.Source.StepKey, info.Source.ListIndex );

                if ( source.DataObject == null ) return;

                foreach ( IfElseInfo ieInfo in info.IfElseInfos )
                {
                    if ( !ieInfo.IsElse )
                    {
                        String compareValue = "";
                        if ( ieInfo.Source.HasIndex )
                        {
                            WizardStepData d = wBase.GetData( ieInfo.Source.StepKey, ieInfo.Source.ListIndex );
                            // A null compared entry counts as an empty string, so it matches only
                            // a source whose ToString is empty.
                            compareValue = d.DataObject != null ? d.DataObject.ToString() : "";
                        }
                        else
                        {
                            compareValue = ieInfo.CompareValue;
                        }

                        if ( compareValue.Equals( source.DataObject.ToString() ) )
                        {

                            if ( info.Dest.DestIsStep )
                            {
                                SetDestStep( ieInfo.Value, info );
                            }
                            else if ( info.Dest.HasIndex )
                            {
                                WizardStepData dest = wBase.GetData( info.Dest.StepKey, info.Dest.ListIndex );

                                dest.DataObject = ieInfo.Value;
                            }

                            // Stops at the first match, so later If entries and the Else entry are
                            // not used.
                            return;
                        }
                    }
                }

                foreach ( IfElseInfo ieInfo in info.IfElseInfos )
                {
                    if ( ieInfo.IsElse )
                    {
                        if ( info.Dest.DestIsStep )
                        {
                            SetDestStep( ieInfo.Value, info );
                        }
                        else if ( info.Dest.HasIndex )
                        {
                            WizardStepData dest = wBase.GetData( info.Dest.StepKey, info.Dest.ListIndex );

                            dest.DataObject = ieInfo.Value;
                        }
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Absolute targets below zero are ignored. Relative targets walk n steps along Next or |n|
        /// along Before. With value 2, Next = B and B.Next = C, the target becomes C's ID. A value
        /// of 0, a walk past the end of the chain, or a value Convert.ToInt32 rejects leaves the
        /// target unchanged.
        /// </summary>
        protected void SetDestStep( object o, ControlInfo info )
        {
            try
            {
                int nextStepValue = Convert.ToInt32( o );

                if ( !info.Dest.StepRelativ )
                {
                    if ( nextStepValue >= 0 ) this.NextStepNumber = nextStepValue;
                }
                else
                {
                    WizardStep aStep = null;
                    if ( nextStepValue > 0 )
                    {
                        aStep = this.Next;
                        for ( int i = 1; i < nextStepValue && aStep != null; i++ )
                        {
                            aStep = aStep.Next;
                        }
                    }
                    else if ( nextStepValue < 0 )
                    {
                        aStep = this.Before;
                        for ( int i = -1; i > nextStepValue && aStep != null; i-- )
                        {
                            aStep = aStep.Before;
                        }
                    }

                    if ( aStep != null ) this.NextStepNumber = aStep.StepID;
                }
            }
            catch { }
        }

        #endregion

        /// <summary>
        /// Searches forward when the target is greater than this ID and backward when it is
        /// smaller, matching by StepID, so larger IDs are expected in the Next direction. With ID
        /// 2, target 5 and a chain 3, 5, step 5 is returned. A missing target or one equal to this
        /// ID returns null.
        /// </summary>
        protected WizardStep SetNextStep()
        {
            WizardStep nextStep = null;
            if ( this.NextStepNumber > this.StepID )
            {
                nextStep = this.Next;
                while ( nextStep != null && nextStep.StepID != this.NextStepNumber ) nextStep = nextStep.Next;
            }
            if ( this.NextStepNumber < this.StepID )
            {
                nextStep = this.Before;
                while ( nextStep != null && nextStep.StepID != this.NextStepNumber ) nextStep = nextStep.Before;
            }
            return nextStep;
        }

        /// <summary>
        /// The default target is the linked next step, or ID + 1 for the last step. In that last
        /// case SetNextStep finds no step, so Next ends the wizard unless an action sets another
        /// target.
        /// </summary>
        public virtual void PerformStep( WizardBase wBase )
        {
            if ( this.Next != null ) this.NextStepNumber = this.Next.StepID;
            else this.NextStepNumber = this.StepID + 1;

            // The form is cleared before the subclass adds its own controls after this call.
            wBase.Controls.Clear();
            wBase.NextButtonAction = new WizardBase.ButtonPerform( NextButtonAction );
            wBase.BeforeButtonAction = new WizardBase.ButtonPerform( BeforeButtonAction );
            wBase.performStep( this );

            // Show-time actions run after the wizard has displayed the step.
            PerformeActions( wBase, 1 );
        }

        #endregion

        #endregion

        #region Button Funktionen
        protected void FillNextButtonInfo( XmlNode node )
        {
            FillButtonInfo( node, this.NextButtonInfo );
        }

        protected void FillBeforeButtonInfo( XmlNode node )
        {
            FillButtonInfo( node, this.BeforeButtonInfo );
        }

        /// <summary>
        /// Only "true" or "false", in any letter case, change Enabled or Visible; other values and
        /// empty attributes keep the current settings. The button text is replaced only by
        /// non-empty inner text.
        /// </summary>
        private void FillButtonInfo( XmlNode InfoNode, ButtonInfo info )
        {
            foreach ( XmlAttribute attr in InfoNode.Attributes )
            {
                if ( attr.InnerText != null && attr.InnerText != "" )
                {
                    switch ( attr.Name )
                    {
                        case "Enabled":
                            if ( attr.InnerText.ToLower().Equals( "true" ) ) info.EnabledInfo = true;
                            else if ( attr.InnerText.ToLower().Equals( "false" ) ) info.EnabledInfo = false;
                            break;
                        case "Visible":
                            if ( attr.InnerText.ToLower().Equals( "true" ) ) info.VisibleInfo = true;
                            else if ( attr.InnerText.ToLower().Equals( "false" ) ) info.VisibleInfo = false;
                            break;
                        default: break;
                    }
                }
            }

            if ( InfoNode.InnerText != null && InfoNode.InnerText != "" )
            {
                info.TextInfo = InfoNode.InnerText;
            }
        }

        #endregion

        #region Utillity Funktionen

        /// <summary>
        /// A missing ID becomes 0, and a non-numeric ID throws a FormatException. The result also
        /// carries this step's ID and key.
        /// </summary>
        protected ControlInfo GenerateBaseControlInfo( XmlNode node )
        {
            int m_ID = Convert.ToInt32( node.Attributes[ "ID" ] != null ? node.Attributes[ "ID" ].InnerText : "0" );
            String m_Source = node.Attributes[ "Source" ] != null ? node.Attributes[ "Source" ].InnerText : "";
            String m_Dest = node.Attributes[ "Dest" ] != null ? node.Attributes[ "Dest" ].InnerText : "";

            return new ControlInfo( m_ID, StepID, StepKey, m_Source, m_Dest );
        }

        public override string ToString()
        {
            // For example "3: " followed by the headline.
            return this.StepID + ": " + this.Headline;
        }

        #endregion

        #region DeclaredsMethods

        public abstract void NextButtonAction();
        public abstract void BeforeButtonAction();

        /// <summary>
        /// Implementations insert their own text at index 0 and then recurse into Before, so the
        /// list ends up ordered from the first step to the current one.
        /// </summary>
        internal abstract void FillDescriptionList( List<string> descList );

        #endregion
    }
}
