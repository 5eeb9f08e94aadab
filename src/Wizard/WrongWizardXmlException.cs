/*
 * Thrown when the wizard XML is missing, has the wrong root element, holds no steps, or contains a
 * step that cannot be built.
 */
using System;

namespace Wizard
{
    class WrongWizardXmlException : Exception
    {
        public WrongWizardXmlException(string Message)
            : base(Message)
        {
        }
    }
}
