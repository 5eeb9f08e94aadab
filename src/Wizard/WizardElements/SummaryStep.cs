/*
 * Shows a read-only multiline text box that fills the wizard area and lists the descriptions of
 * the steps on the path taken so far, numbered in order. The step adds an empty description for
 * itself, which the listing skips. The Next and Back actions only navigate, because the step has
 * no wizard controls to prepare.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Wizard.Controls;
using Wizard.Info;
using System.Xml;

namespace Wizard.WizardElements
{
    public class SummaryStep : WizardStep
    {
        /// <summary>
        /// Created once in the constructor and added to the form again each time the step is shown.
        /// </summary>
        TextBox summaryTextBox;

        #region Contructors

        public SummaryStep( XmlNode node, WizardBase wBase )
            : base( node, wBase )
        {
            summaryTextBox = new TextBox();
            summaryTextBox.Multiline = true;
            summaryTextBox.ReadOnly = true;
            summaryTextBox.ScrollBars = ScrollBars.Vertical;
        }

        #endregion

        #region Desclared WizardStep Methods

        internal override void FillDescriptionList( List<string> descList )
        {
            // The empty entry stands for this step and is skipped when the summary is written.
            descList.Insert( 0, "" );
            if ( this.Before != null ) this.Before.FillDescriptionList( descList );
        }

        public override void PerformStep( WizardBase wBase )
        {
            base.PerformStep( wBase );
            // Leaves a 10-pixel margin on every side: the box starts at 10 and is 20 smaller than
            // the wizard in each direction. The anchors let it resize with the form.
            summaryTextBox.Left = summaryTextBox.Top = 10;
            summaryTextBox.Height = wBase.Height - 20;
            summaryTextBox.Width = wBase.Width - 20;
            summaryTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Must come after base.PerformStep, because the base call clears the form's controls.
            wBase.Controls.Add( summaryTextBox );

            this.summaryTextBox.Text = "";
            List<string> descList = new List<string>();
            this.FillDescriptionList( descList );
            // Entry numbers come from the list index plus one, so an empty entry still uses up its
            // number. For ["A", "B", ""] the text shows "1. Schritt: A" and "2. Schritt: B", and
            // this step's own entry is left out.
            for ( int i = 0; i < descList.Count; i++ )
            {
                if ( descList[ i ] != "" )
                {
                    // After each entry, line breaks are added until the text ends in a blank line.
                    // An entry that already ends in "\r\n" gets one more.
                    this.summaryTextBox.Text += ( i + 1 ).ToString() + ". Schritt: " + descList[ i ];
                    while ( !this.summaryTextBox.Text.EndsWith( "\r\n\r\n" ) ) this.summaryTextBox.Text += "\r\n";
                }
            }
        }

        public override void NextButtonAction()
        {
            NextStep( wizardBase );
        }

        public override void BeforeButtonAction()
        {
            LastStep( wizardBase );
        }

        #endregion
    }
}
