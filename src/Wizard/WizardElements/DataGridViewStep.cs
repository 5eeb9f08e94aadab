/*
 * Builds a wizard step around a data grid from an XML step node. The first "GridView" child
 * element becomes a WizardGridView: its "Column" children become columns and a "Button" child
 * becomes a button that adds rows. The button's click handler reads a row object from the wizard
 * data named by the button's Source and adds a clone of it to the grid. PerformStep lets the base
 * class show the step and then has the grid lay out every step control. The Next action prepares
 * each wizard control on the form before moving on, and the step descriptions chain backwards
 * through Before for the summary.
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
    public class DataGridViewStep : WizardStep
    {
        #region Contructors

        /// <summary>
        /// The base constructor has already read the step ID, key, help text, actions and button
        /// infos, so only grid-specific children are handled here.
        /// </summary>
        public DataGridViewStep( XmlNode stepNode, WizardBase wBase )
            : base( stepNode, wBase )
        {
            // Die GridView einbauen
            foreach ( XmlNode node in stepNode.ChildNodes )
            {
                if ( node.NodeType == XmlNodeType.Element )
                {
                    if ( node.Name.Equals( "GridView" ) )
                    {
                        BuildGridView( node );
                        // Only the first GridView element is built; any later GridView elements
                        // are ignored.
                        break;
                    }
                }
            }
        }

        #endregion

        private void BuildGridView( XmlNode gvNode )
        {
            // UserAddLine is passed on as text and defaults to "false" when the attribute is
            // missing; the base info carries the node's ID, Source and Dest.
            GridViewInfo info = new GridViewInfo( gvNode.Attributes[ "UserAddLine" ] != null ? gvNode.Attributes[ "UserAddLine" ].InnerText : "false", GenerateBaseControlInfo( gvNode ) );
            foreach ( XmlNode node in gvNode.ChildNodes )
            {
                if ( node.NodeType == XmlNodeType.Element )
                {
                    switch ( node.Name )
                    {
                        case "Column":
                            info.AddCollumn( node );
                            break;
                        case "Button":
                            // The button is created while the columns are still being read, so it
                            // is added to Controls before the grid, which is only added after the
                            // loop.
                            BuildButton( node );
                            break;
                        default: break;
                    }
                }
            }

            WizardGridView gView = new WizardGridView( info );
            this.Controls.Add( gView );
        }

        private void BuildButton( XmlNode bNode )
        {
            // A step keeps at most one button: once any WizardButton is in Controls, later Button
            // elements are skipped.
            foreach ( Object c in this.Controls ) if ( c is WizardButton ) return;

            ControlInfo info = GenerateBaseControlInfo( bNode );
            WizardButton vButton = new WizardButton( info );
            vButton.Click += new EventHandler( ButtonNewLine_Click );
            vButton.Text = bNode.InnerText ?? "Kein Text";
            this.Controls.Add( vButton );
        }

        /// <summary>
        /// Uses the first grid among the step controls and does nothing if there is no grid or the
        /// button's Source has no index. A stored DataGridViewRow is cloned rather than added
        /// directly, so the stored row stays a template and each click adds a fresh row.
        /// </summary>
        private void ButtonNewLine_Click( object sender, EventArgs e )
        {
            WizardButton button = (WizardButton) sender;
            WizardGridView gView = null;
            foreach ( Object c in this.Controls )
            {
                if ( c is WizardGridView )
                {
                    gView = (WizardGridView) c;
                    break;
                }
            }

            if ( gView == null ) return;

            if ( !button.Info.Source.HasIndex ) return;
            else
            {
                WizardStepData data = wizardBase.GetData( button.Info.Source.StepKey, button.Info.Source.ListIndex );

                // Any other kind of stored object, or an empty entry, adds nothing.
                if ( data.DataObject != null && data.DataObject is ICloneable && data.DataObject is DataGridViewRow )
                {
                    DataGridViewRow row = (DataGridViewRow) ( (ICloneable) data.DataObject ).Clone();
                    gView.Rows.Add( row );
                }
            }
        }

        #region WizardStep Methods

        public override void PerformStep( WizardBase wBase )
        {
            base.PerformStep( wBase );

            WizardGridView gView = null;
            foreach ( Object c in this.Controls )
            {
                if ( c is WizardGridView )
                {
                    gView = (WizardGridView) c;
                    break;
                }
            }
            // The grid receives the whole control list and does the layout itself; without a grid
            // nothing is placed.
            if ( gView != null ) gView.PlaceControls( wBase, Controls, 1 );

        }

        #endregion

        #region Desclared WizardStep Methods

        /// <summary>
        /// Joins the headline, a line break and each control's description, inserts the text at
        /// index 0 and recurses into Before. For a path A, B, C, step C inserts first, then B, then
        /// A, so the list reads A, B, C.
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

        public override void NextButtonAction()
        {
            // This loops over the wizard form's WinForms controls, not this step's list, and skips
            // those that are not IWizardControl. NextStep then runs the Next-time actions and
            // moves on.
            foreach ( Control c in wizardBase.Controls )
            {
                if ( c is IWizardControl ) ( (IWizardControl) c ).PrepareForNextStep( wizardBase );
            }

            NextStep( wizardBase );
        }

        /// <summary>
        /// Goes back only when a previous step is recorded.
        /// </summary>
        public override void BeforeButtonAction()
        {
            LastStep( wizardBase );
        }

        #endregion
    }
}
