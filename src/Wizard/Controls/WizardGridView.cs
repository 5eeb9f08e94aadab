/*
 * Shows a step's rows in a grid that fills the wizard area, with an optional button below it.
 * PlaceControls lays out the grid and builds its columns from the GridViewInfo. It then loads
 * rows, preferring rows already saved at the destination slot when that step has been performed,
 * and otherwise taking them from the source slot. PrepareForNextStep writes the current rows back
 * into the destination slot, leaving out the new-row placeholder, so a revisited step shows what
 * the user left. GetDescription turns the rows into header: value text.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Wizard.Info;

namespace Wizard.Controls
{
    public class WizardGridView : DataGridView, IWizardControl
    {
        /// <summary>
        /// Set once in the constructor; supplies the ID, the columns, the add-row flag and the
        /// source and destination slots.
        /// </summary>
        private GridViewInfo o_Info;
        /// <summary>
        /// Optional caption label; PlaceControl moves it just above the grid, and GetDescription
        /// uses its text as a heading.
        /// </summary>
        private WizardLabel dependendControl;

        public WizardGridView(GridViewInfo info)
        {
            o_Info = info;
            // Anchoring on all four sides makes the grid stretch when the wizard area is resized.
            Anchor = AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Top;

            RowHeadersVisible = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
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
            // Fills the wizard area with a 10 pixel margin on each side, which is why 20 is
            // subtracted from width and height.
            Top = Left = 10;
            Width = wBase.Width - 20;
            Height = wBase.Height - 20;

            //Check-Button
            WizardButton button = null;
            // If the list holds several buttons, the last one found is used.
            foreach (IWizardControl c in allControls)
                if (c is WizardButton) button = c as WizardButton;

            if (button != null)
            {
                // Example: an area 400 high and a button 23 high give a grid 380 - 28 = 352 high,
                // with the button top at 10 + 352 + 5 = 367 and the button as wide as the grid.
                Height -= (button.Height + 5);
                button.Width = Width;
                button.Top = Top + Height + 5;
                button.Left = Left;
                button.Anchor = AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Left;
                wBase.Controls.Add(button);
            }

            AllowUserToAddRows = o_Info.UserAddLine;

            // Columns are rebuilt on every placement so a revisited step gets no duplicates;
            // ColumnCount creates plain text columns, which are then captioned in list order.
            Columns.Clear();
            ColumnCount = o_Info.Columns.Count;
            for (int i = 0; i < o_Info.Columns.Count; i++)
            {
                Columns[i].HeaderText = o_Info.Columns[i].Name;
                Columns[i].ReadOnly = o_Info.Columns[i].ReadOnly;
            }

            // Clearing first means the grid shows only the data loaded below.
            Rows.Clear();

            // Saved rows at the destination win once that step key is marked performed; otherwise
            // rows come from the source slot, if there is one.
            if (wBase.StepAlreadyPerfomed(o_Info.Dest.StepKey) && o_Info.Dest.HasIndex)
            {
                WizardStepData data = wBase.GetData(o_Info.Dest.StepKey, o_Info.Dest.ListIndex);
                // Only DataGridViewRow items are added; any other element of the enumerable is
                // skipped.
                if (data.DataObject != null && data.DataObject is System.Collections.IEnumerable)
                    foreach (object o in (System.Collections.IEnumerable)data.DataObject)
                        if (o is DataGridViewRow)
                            Rows.Add(o as DataGridViewRow);
            }
            else
                if (o_Info.Source.HasIndex)
                {
                    WizardStepData data = wBase.GetData(o_Info.Source.StepKey, o_Info.Source.ListIndex);
                    if (data.DataObject != null && data.DataObject is System.Collections.IEnumerable)
                        foreach (object o in (System.Collections.IEnumerable)data.DataObject)
                            if (o is DataGridViewRow)
                                Rows.Add(o as DataGridViewRow);
                }

           wBase.Controls.Add(this);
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

        public void PrepareForNextStep(WizardBase wBase)
        {

            // Without a destination slot nothing is saved.
            if (!o_Info.Dest.HasIndex) return;

            WizardStepData data = wBase.GetData(o_Info.Dest.StepKey, o_Info.Dest.ListIndex);
            List<DataGridViewRow> returnList = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in Rows)
            {
                // the row for a new line is no data
                if (!row.IsNewRow)
                returnList.Add(row);
            }
            // The new list replaces whatever object the slot held before.
            data.DataObject = returnList;
            
        }

        public string GetDescription()
        {
            string retValue = "";

            if (DependendLabel != null)
            {
                retValue += DependendLabel.Text;
                if (!retValue.EndsWith(":")) retValue += ":";
                retValue += "\r\n";
            }

            // A grid whose first row is the placeholder new row counts as empty and yields an
            // empty string, even when a caption label is set.
            if (Rows.Count > 0 && !Rows[0].IsNewRow)
            {
                for (int i = 0; i < Rows.Count; i++)
                {
                    if (!Rows[i].IsNewRow)
                    retValue += StringFromRow(Rows[i]);
                }
                return retValue;
            }
            else
                return "";
        }

        /// <summary>
        /// Writes one line per column as header, colon, space and cell text, then a blank line to
        /// end the row; e.g. headers Item and Count with values Box and 3 give "Item: Box", "Count:
        /// 3" and an empty line. A row whose cell count differs from the column count adds nothing.
        /// </summary>
        private string StringFromRow(DataGridViewRow row)
        {
            string retValue = "";
            if (row.Cells.Count == Columns.Count && row.Cells.Count > 0)
            {
                for (int i = 0; i < Columns.Count; i++)
                {
                    retValue += Columns[i].HeaderText;
                    // A header that already ends in a colon gets no second one.
                    if (!retValue.EndsWith(":")) retValue += ":";
                    if (row.Cells[i].Value != null)
                        retValue += " " + row.Cells[i].Value.ToString();
                    retValue += "\r\n";
                }
                retValue += "\r\n";
            }
            return retValue;
        }

        #endregion
    }
}
