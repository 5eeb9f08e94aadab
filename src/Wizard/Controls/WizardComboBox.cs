/*
 * Offers the items of a source data entry in a drop-down list and writes the chosen item into a
 * destination entry before the next step. It lays itself out and chains to the control with the
 * next higher ID like the wizard button does, but stretches to the wizard's width.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Wizard.Info;
using Wizard.WizardElements;

namespace Wizard.Controls
{
    public class WizardComboBox : ComboBox, IWizardControl
    {
        private ControlInfo o_Info;
        private WizardLabel dependendControl;

        public WizardComboBox(ControlInfo info)
            : base()
        {
            o_Info = info;
            // DropDownList allows picking listed items only, with no typed text.
            DropDownStyle = ComboBoxStyle.DropDownList;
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
            // Items are rebuilt on every placement, so returning to a step reflects the current
            // source data.
            InsertItems(wBase);

            int slot = wBase.Height / (allControls.Count + 2);

            // The box is 20 pixels narrower than the wizard, and the anchors let it grow and
            // shrink with the wizard.
            Width = wBase.Width - 20;
            Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;

            PlaceControl(WizardStep.LEFTOFFSET, (slot * Offset) + ((slot - Height) / 2));
            wBase.Controls.Add(this);

            if (DependendLabel != null) DependendLabel.PlaceDependend(wBase, this);

            IWizardControl actualControl = null;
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

        /// <summary>
        /// One item for each element of the source; selected is the value of the destination
        /// when the step was already performed, else the first item.
        /// </summary>
        private void InsertItems(WizardBase wBase)
        {
            Items.Clear();

            // Without a source index, the list stays empty and nothing is selected.
            if (!o_Info.Source.HasIndex) return;

            WizardStepData data = wBase.GetData(o_Info.Source.StepKey, o_Info.Source.ListIndex);
            // A string is enumerable too, but it becomes one item rather than one item per
            // character. A null value adds nothing.
            if (data.DataObject is System.Collections.IEnumerable && !(data.DataObject is string))
            {
                foreach (Object o in (System.Collections.IEnumerable)data.DataObject)
                    Items.Add(o);
            }
            else if (data.DataObject != null)
                Items.Add(data.DataObject);

            if (Items.Count == 0) return;
            SelectedIndex = 0;

            // A value stored earlier in the destination replaces the first item only if the list
            // contains it by Equals; for example, a stored 16 bit among 8 bit and 16 bit selects
            // the second item.
            if (wBase.StepAlreadyPerfomed(o_Info.Dest.StepKey) && o_Info.Dest.HasIndex)
            {
                WizardStepData stepData = wBase.GetData(o_Info.Dest.StepKey, o_Info.Dest.ListIndex);
                if (stepData.DataObject != null && Items.Contains(stepData.DataObject))
                    SelectedItem = stepData.DataObject;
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
            // Without a destination index or a selection, the stored value is left as it was.
            if (!o_Info.Dest.HasIndex || SelectedItem == null) return;

            WizardStepData data = wBase.GetData(o_Info.Dest.StepKey, o_Info.Dest.ListIndex);
            data.DataObject = SelectedItem;
        }

        public string GetDescription()
        {
            string retValue = "";

            if (DependendLabel != null)
            {
                retValue += DependendLabel.Text;
                // Ensures one colon and a space after the label, so label Mode and item 8 bit give
                // "Mode: 8 bit" plus a line break.
                if (!retValue.EndsWith(":")) retValue += ":";
                retValue += " ";
            }

            // With nothing selected, the whole line is dropped, label included.
            if (SelectedItem != null)
                return retValue + SelectedItem.ToString() + "\r\n";
            else
                return "";
        }
    }
}
