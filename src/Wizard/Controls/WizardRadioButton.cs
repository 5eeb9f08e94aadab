/*
 * Presents a choice as a panel of radio buttons, one per element of the source slot, and stores
 * the chosen element in the destination slot. PlaceControls builds the buttons and sizes the panel
 * to one vertical slot of the wizard area. It arranges the buttons in columns that fit that slot,
 * sets up the caption label, then passes layout to the control with the next higher ID. A
 * dictionary maps each button back to its source object, which PrepareForNextStep writes to
 * WizardBase and GetDescription prints. Once the destination step has been performed, the saved
 * choice is restored; otherwise the first element is checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Wizard.Info;
using Wizard.WizardElements;

namespace Wizard.Controls
{
    public class WizardRadioButton : Panel, IWizardControl
    {
        private ControlInfo o_Info;
        /// <summary>
        /// Optional caption label, kept just above the panel by PlaceControl.
        /// </summary>
        private WizardLabel dependendControl;
        /// <summary>
        /// Maps each generated button to the source object it represents; it is cleared and
        /// refilled on every placement.
        /// </summary>
        private Dictionary<RadioButton, Object> radioButtonList = new Dictionary<RadioButton, object>();

        public WizardRadioButton(ControlInfo info)
            : base()
        {
            o_Info = info;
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
            PlaceRadioButton(wBase, allControls, Offset);

            // The caption gets its text here; its position was already set by PlaceControl inside
            // PlaceRadioButton.
            if (DependendLabel != null) DependendLabel.PlaceDependend(wBase, this);

            IWizardControl actualControl = null;
            foreach (IWizardControl wc in allControls)
            {
                // Same next-control search as in the label: the smallest ID above this one
                // continues the layout with Offset + 1.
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

        private void PlaceRadioButton(WizardBase wBase, List<IWizardControl> allControls, int Offset)
        {
            InsertRadioButtons(wBase);

            int slot = wBase.Height / (allControls.Count + 2);

            Width = wBase.Width - 20;
            // Because Height equals slot, the centring term (slot - Height) / 2 is zero and the
            // panel starts exactly at slot * Offset.
            Height = slot;

            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Left;

            PlaceControl(WizardStep.LEFTOFFSET, slot * Offset + (slot - Height) / 2);
            PlaceRadioButtons(slot);

            wBase.Controls.Add(this);
        }

        private void InsertRadioButtons(WizardBase wBase)
        {
            // Both the map and the panel's child controls are reset so a revisited step does not
            // duplicate buttons.
            radioButtonList.Clear();
            Controls.Clear();

            // Without a source slot the panel stays empty.
            if (!o_Info.Source.HasIndex) return;

            WizardStepData data = wBase.GetData(o_Info.Source.StepKey, o_Info.Source.ListIndex);
            if (data.DataObject != null && data.DataObject is System.Collections.IEnumerable)
            {
                System.Collections.IEnumerable enu = (System.Collections.IEnumerable)data.DataObject;
                bool firstElem = true;
                foreach (Object o in enu)
                {
                    RadioButton newRadioButton = GenerateRadioButton(o);

                    // Once the destination step is marked performed, each element is compared with
                    // the saved choice using Equals and only a match is checked; otherwise only
                    // the first element is checked.
                    if (wBase.StepAlreadyPerfomed(o_Info.Dest.StepKey) && o_Info.Dest.HasIndex)
                    {
                        WizardStepData stepData = wBase.GetData(o_Info.Dest.StepKey, o_Info.Dest.ListIndex);
                        if (stepData.DataObject != null && o.Equals(stepData.DataObject))
                        {
                            newRadioButton.Checked = true;
                        }
                    }
                    else
                        if (firstElem)
                        {
                            newRadioButton.Checked = true;
                            firstElem = false;
                        }
                }
            }
            else
                if (data.DataObject != null)
                {
                    RadioButton newRadioButton = GenerateRadioButton(data.DataObject);
                    newRadioButton.Checked = true;
                }
        }

        private RadioButton GenerateRadioButton(Object o)
        {
            RadioButton retValue = new RadioButton();
            retValue.AutoSize = true;

            retValue.Text = o.ToString();
            // The button is not yet in the panel; PlaceRadioButtons adds it.
            radioButtonList.Add(retValue, o);
            return retValue;
        }

        /// <summary>
        /// Stacks buttons from top to bottom with 5 pixels between them. When the next one would
        /// pass the slot height, a new column starts right of the widest extent so far plus 10
        /// pixels. E.g. slice 60 and buttons 24 high give tops 0 and 29, then 58 + 24 &gt; 60
        /// starts a new column.
        /// </summary>
        private void PlaceRadioButtons(int slice)
        {
            int xOffset = 0;
            int actualY = 0;

            int padding = 0;

            foreach (RadioButton o in radioButtonList.Keys)
            {
                if (actualY + o.Height > slice)
                {
                    actualY = 0;
                    xOffset = padding;
                }

                o.Left = xOffset;
                o.Top = actualY;

                if (padding < o.Width + xOffset + 10) padding = o.Width + xOffset + 10;

                actualY += o.Height + 5;

                Controls.Add(o);
            }
        }

        public void PlaceControl(int X, int Y)
        {
            Left = X;
            Top = Y;

            if (DependendLabel != null)
            {
                DependendLabel.PlaceControl(X, Y - DependendLabel.Height - 3);
            }
        }

        #endregion


        public void PrepareForNextStep(WizardBase wBase)
        {
            // Without a destination slot nothing is stored.
            if (!o_Info.Dest.HasIndex) return;

            WizardStepData data = wBase.GetData(o_Info.Dest.StepKey, o_Info.Dest.ListIndex);
            // The first checked button found supplies the object; if none is checked, the slot
            // keeps its previous value.
            foreach (RadioButton rb in radioButtonList.Keys)
                if (rb.Checked)
                {
                    data.DataObject = radioButtonList[rb];
                    break;
                }
        }

        public string GetDescription()
        {
            string retValue = "";

            if (DependendLabel != null)
            {
                retValue += DependendLabel.Text;
                if (!retValue.EndsWith(":")) retValue += ":";
                retValue += " ";
            }

            Object o = null;

            foreach (RadioButton rb in radioButtonList.Keys)
                if (rb.Checked)
                {
                    o = radioButtonList[rb];
                    break;
                }

            // With no checked button the description is empty, caption included.
            if (o != null)
            {
                retValue += o.ToString() + "\r\n";
                return retValue;
            }
            else
                return "";
        }
    }
}
