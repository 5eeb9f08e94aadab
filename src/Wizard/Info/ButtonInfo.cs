/*
 * Holds optional overrides for a button's enabled state, visibility and text. Each setter also
 * raises a matching Has flag, so a reader can tell a value set explicitly to false or null from
 * one that was never given.
 */
namespace Wizard.Info
{
    public class ButtonInfo
    {
        private bool x_EnabledInfo = false;
        private bool x_VisibleInfo = false;
        private string s_TextInfo;

        public bool HasEnabledInfo { get { return x_HasEnabledInfo; } }
        public bool HasVisibleInfo { get { return x_HasVisibleInfo; } }
        public bool HasTextInfo { get { return x_HasTextInfo; } }

        public bool EnabledInfo
        {
            get { return x_EnabledInfo; }
            set { x_EnabledInfo = value; x_HasEnabledInfo = true; }
        }
        public bool VisibleInfo
        {
            get { return x_VisibleInfo; }
            set { x_VisibleInfo = value; x_HasVisibleInfo = true; }
        }
        public string TextInfo
        {
            get { return s_TextInfo; }
            set { s_TextInfo = value; x_HasTextInfo = true; }
        }

        /// <summary>
        /// Stay false until the matching property is assigned; no member resets them.
        /// </summary>
        private bool x_HasEnabledInfo = false;
        private bool x_HasVisibleInfo = false;
        private bool x_HasTextInfo = false;

        public ButtonInfo()
        {
        }

    }
}
