/*
 * Builds a wizard step holding several controls, one for each Label, ComboBox, RadioButton and
 * Button child element of the XML step node. Labels with a Depending value are kept apart from the
 * other controls and attached to the control whose ID matches that value. PerformStep gives the
 * control with the smallest ID the whole control list so it can lay them out. The description and
 * navigation methods follow the same pattern as the other steps: descriptions chain back through
 * Before, and Next prepares the form's wizard controls first.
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
    public class MultiControlStep : WizardStep
    {
        #region Constructors

        /// <summary>
        /// The base constructor has already handled HelpText, Action and the button elements, which
        /// fall to the default case here.
        /// </summary>
        public MultiControlStep( XmlNode stepNode, WizardBase wBase )
            : base( stepNode, wBase )
        {
            foreach ( XmlNode node in stepNode.ChildNodes )
            {
                if ( node.NodeType == XmlNodeType.Element )
                {
                    switch ( node.Name )
                    {
                        case "Label":
                            BuildLabel( node );
                            break;

                        case "ComboBox":
                            BuildComboBox( node );
                            break;

                        case "RadioButton":
                            BuildRadioButton( node );
                            break;

                        case "Button":
                            BuildButton( node );
                            break;

                        case "TextBox":
                            BuildTextBox( node );
                            break;

                        default: break;
                    }
                }
            }

            // Runs after all children are built, so a dependent label may appear before its
            // control in the XML. Each label attaches to the first control whose ID equals its
            // Depending value. A label with no matching control is never added to Controls.
            foreach ( WizardLabel label in this.DependendLabels )
            {
                foreach ( IWizardControl control in Controls )
                {
                    if ( control.ID == label.Info.Depending )
                    {
                        control.DependendLabel = label;
                        break;
                    }
                }
            }
        }

        #endregion

        #region Controlls

        protected void BuildLabel( XmlNode labelNode )
        {
            // A missing Depending attribute becomes an empty string, and LabelControlInfo derives
            // IsDepending from that value.
            String depStyle = labelNode.Attributes[ "Depending" ] != null ? labelNode.Attributes[ "Depending" ].InnerText : "";
            LabelControlInfo info = new LabelControlInfo( depStyle, GenerateBaseControlInfo( labelNode ) );

            WizardLabel label = new WizardLabel( info );

            if ( info.IsDepending ) DependendLabels.Add( label );
            else Controls.Add( label );
        }

        protected void BuildComboBox( XmlNode cbNode )
        {
            ControlInfo info = GenerateBaseControlInfo( cbNode );

            WizardComboBox wcb = new WizardComboBox( info );

            this.Controls.Add( wcb );
        }

        protected void BuildRadioButton( XmlNode rbNode )
        {
            ControlInfo info = GenerateBaseControlInfo( rbNode );

            WizardRadioButton rb = new WizardRadioButton( info );

            this.Controls.Add( rb );
        }

        /// <summary>
        /// Unlike the grid step's button, this one gets no click handler and there is no limit of
        /// one button per step.
        /// </summary>
        protected void BuildButton( XmlNode bNode )
        {
            ControlInfo info = GenerateBaseControlInfo( bNode );

            WizardButton button = new WizardButton( info );

            this.Controls.Add( button );
        }

        protected void BuildTextBox( XmlNode tbNode )
        {

        }

        #endregion

        #region Desclared WizardStep Methods

        /// <summary>
        /// Only members of Controls contribute descriptions; dependent labels sit in their own list
        /// and add none of their own.
        /// </summary>
        internal override void FillDescriptionList( List<string> descList )
        {
            String descString = Headline;
            descString += "\r\n";

            foreach ( IWizardControl con in this.Controls )
            {
                descString += con.GetDescription();
            }

            descList.Insert( 0, descString );

            if ( this.Before != null ) this.Before.FillDescriptionList( descList );
        }

        public override void PerformStep( WizardBase wBase )
        {
            base.PerformStep( wBase );

            // Picks the control with the smallest ID; the strict comparison keeps the first one on
            // ties. For IDs 3, 1, 2 the control with ID 1 is chosen. An empty list places nothing.
            IWizardControl minIDControl = null;
            foreach ( IWizardControl control in this.Controls )
            {
                if ( minIDControl == null || minIDControl.ID > control.ID )
                {
                    minIDControl = control;
                }
            }
            if ( minIDControl != null ) minIDControl.PlaceControls( wBase, this.Controls, 1 );
        }

        public override void NextButtonAction()
        {
            // Prepares the wizard controls on the form, not only this step's list, before
            // navigation runs the Next-time actions.
            foreach ( Control c in wizardBase.Controls )
            {
                if ( c is IWizardControl ) ( (IWizardControl) c ).PrepareForNextStep( wizardBase );
            }

            NextStep( wizardBase );
        }

        public override void BeforeButtonAction()
        {
            LastStep( wizardBase );
        }

        #endregion
    }
}
