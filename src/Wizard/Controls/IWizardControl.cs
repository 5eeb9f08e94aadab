using System.Collections.Generic;

namespace Wizard.Controls
{
    /// <summary>
    /// A control of a wizard step, built from a ControlInfo. The controls of a step place
    /// themselves one after another in the order of their IDs.
    /// </summary>
    public interface IWizardControl
    {
        int ID { get; }

        WizardLabel DependendLabel { get; set; }

        void PlaceControls(WizardBase wBase, List<IWizardControl> allControls, int Offset);

        void PlaceControl(int X, int Y);

        /// <summary>
        /// Writes the value of the control to its destination before the next step.
        /// </summary>
        void PrepareForNextStep(WizardBase wBase);

        /// <summary>
        /// The line of the summary for this control.
        /// </summary>
        string GetDescription();
    }
}
