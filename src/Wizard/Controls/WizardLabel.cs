/*
 * Shows a text label whose content comes from a source data slot in WizardBase. In the chained
 * layout, PlaceControls positions the label in the vertical slot chosen by Offset. It then hands
 * layout on to the control with the next higher ID, so controls are placed in ID order. When the
 * label captions another control, PlaceDependend sets only its text and anchoring, and the owning
 * control positions it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Wizard.Info;
using Wizard.WizardElements;

namespace Wizard.Controls
{
    public class WizardLabel : Label, IWizardControl
    {
        private LabelControlInfo o_Info;

        public WizardLabel(LabelControlInfo Info)
            : base()
        {
            o_Info = Info;
            AutoSize = true;
        }

        #region IWizardControl Members

        public int ID
        {
            get { return o_Info.ControlID; }
        }
        public LabelControlInfo Info
        {
            get { return o_Info; }
        }

        /// <summary>
        /// A label never has a caption of its own; assignments are ignored.
        /// </summary>
        public WizardLabel DependendLabel
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        public void PlaceControls(WizardBase wBase, List<IWizardControl> allControls, int Offset)
        {
            PlaceLabel(wBase, allControls, Offset);

            IWizardControl actualControl = null;
            foreach (IWizardControl wc in allControls)
            {
                // Picks the smallest ID greater than this one, the next control in the chain; if
                // there is none, the chain ends here.
                if (wc.ID > ID)
                {
                    if (actualControl == null || wc.ID < actualControl.ID)
                    {
                        actualControl = wc;
                    }
                }
            }

            if (actualControl != null)
                actualControl.PlaceControls(wBase, allControls, Offset + 1);
        }

        private void PlaceLabel(WizardBase wBase, List<IWizardControl> allControls, int Offset)
        {
            // The area is split into Count + 2 equal slots; e.g. height 300 with 4 controls gives
            // slot 50, and Offset 2 with a label 20 high puts the top at 100 + 15 = 115.
            int slot = wBase.Height / (allControls.Count + 2);

            PlaceControl(WizardStep.LEFTOFFSET, (slot * Offset) + ((slot - Height) / 2));

            WizardStepData data = wBase.GetData(o_Info.Source.StepKey, o_Info.Source.ListIndex);
            // Falls back to a fixed placeholder text when the source slot is empty.
            Text = data.DataObject != null ? data.DataObject.ToString() : "Kein Text!";

            wBase.Controls.Add(this);
        }

        public void PlaceControl(int X, int Y)
        {
            Left = X;
            Top = Y;
        }

        #endregion

        public void PlaceDependend(WizardBase wBase, IWizardControl parentControl)
        {
            Anchor = AnchorStyles.Left;

            WizardStepData data = wBase.GetData(o_Info.Source.StepKey, o_Info.Source.ListIndex);
            Text = data.DataObject != null ? data.DataObject.ToString() : "Kein Text!";

            wBase.Controls.Add(this);
        }

        public void PrepareForNextStep(WizardBase wBase)
        {
            // No Destination bonds for Labels
        }

        public string GetDescription()
        {
            return "";
        }
    }
}
