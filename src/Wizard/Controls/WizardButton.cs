/*
 * Places a button in a wizard step and chains the layout of the step's controls. Each control
 * positions itself, adds itself to the wizard and places its label, then hands over to the control
 * with the next higher ID. A button holds no value and adds nothing to the summary.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Wizard.Info;
using Wizard.WizardElements;

namespace Wizard.Controls
{
    public class WizardButton : Button, IWizardControl
    {
        private ControlInfo o_Info;
        private WizardLabel dependendControl;

        public WizardButton(ControlInfo info)
            : base()
        {
            o_Info = info;
        }

        public ControlInfo Info
        {
            get { return o_Info; }
        }

        #region IWizardControl Members

        public int ID
        {
            get { return o_Info.ControlID; }
        }

        public WizardLabel DependendLabel
        {
            get
            {
                return dependendControl;
            }
            set
            {
                dependendControl = value;
            }
        }

        public void PlaceControls(WizardBase wBase, List<IWizardControl> allControls, int Offset)
        {
            // The height is split into the control count plus two slots, and the button is centred
            // in slot Offset. For example, height 300 with 4 controls gives 50-pixel slots, and a
            // 23-pixel button at Offset 1 gets Top 63.
            int slot = wBase.Height / (allControls.Count + 2);

            PlaceControl(WizardStep.LEFTOFFSET, (slot * Offset) + ((slot - Height) / 2));
            wBase.Controls.Add(this);

            if (DependendLabel != null) DependendLabel.PlaceDependend(wBase, this);

            IWizardControl actualControl = null;
            // Picks the smallest ID above this one, so a control sharing this ID is never reached.
            foreach (IWizardControl wc in allControls)
            {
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

        public void PlaceControl(int X, int Y)
        {
            Left = X;
            Top = Y;

            if (DependendLabel != null)
            {
                // The label sits 3 pixels above the control.
                DependendLabel.PlaceControl(X, Y - DependendLabel.Height - 3);
            }
        }

        #endregion

        public void PrepareForNextStep(WizardBase wBase)
        {
            // A button holds no value
        }

        public string GetDescription()
        {
            return "";
        }
    }
}
