/*
 * Holds a DDFForm with the xZiel and yZiel values given at construction, which are read-only
 * afterwards, plus a MenuItem that callers may set and replace at any time.
 */
using DDFCreator.OtherWindows;

namespace DDFCreator.HelpClass
{
    public class MouseDestination
    {

        private int xZiel;
        private int yZiel;
        private DDFForm moveControl;

        private System.Windows.Forms.MenuItem clickItem;
     

        public MouseDestination(DDFForm move, int xZiel, int yZiel)
        {
            this.xZiel = xZiel;
            this.yZiel = yZiel;
            this.moveControl = move;
        }

        public int xZIEL
        {
            get{return this.xZiel;}
        }

        public int yZIEL
        {
            get { return this.yZiel; }
        }

        public DDFForm MoveControl
        {
            get { return this.moveControl; }
        }

        public System.Windows.Forms.MenuItem ClickItem
        {
            get { return clickItem; }
            set { clickItem = value; }
        }
    }
}
