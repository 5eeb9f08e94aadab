/*
 * Animates the real mouse cursor to demonstrate adding a slider. It moves to a free point on a
 * DDFForm, opens the main context menu there, and walks through three waypoints, the last of which
 * clicks the add-slider menu item. Each move runs on its own thread that reads the shared target
 * fields xZiel and yZiel. Both callers join one move before starting the next, so a target is not
 * replaced while a move is running.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using DDFCreator;
using System.Drawing;
using DDFCreator.Controls;
using DDFCreator.OtherWindows;

namespace DDFCreator.Utils
{
    public class OnlineHelpUtil
    {
        private Form1 mainForm;
        private SettingsSaveHelper save;
        private MultiLanguageHelper language;

        private DDFCreator.HelpClass.MouseDestination[] movements;

        private int xZiel;
        private int yZiel;

        public OnlineHelpUtil(Form1 form, SettingsSaveHelper save,MultiLanguageHelper lang)
        {
            mainForm = form;
            this.save = save;
            this.language = lang;
        }

        public void helpShowAdd(DDFForm helpForm)
        {
            Point zielPos = helpForm.getFreePoint();
            // Dort wird der Slider eingefügt, wie nach einem Rechtsklick
            helpForm.Ddf.MouseLeft = zielPos.X;
            helpForm.Ddf.MouseTop = zielPos.Y;

            // Blocks the calling thread until the cursor has arrived at the insert point, so the
            // waypoints below start from there.
            Thread 
                mov = MoveMouseTo(helpForm, zielPos);
            mov.Join();

            // Waypoints are offsets from the insert point: a point at (100, 200) gives (160, 240),
            // (220, 240) and (220, 260), and only the last one carries a menu item to click.
            movements = new DDFCreator.HelpClass.MouseDestination[3];
            movements[0] = new DDFCreator.HelpClass.MouseDestination(helpForm, zielPos.X + 60, zielPos.Y + 40);
            movements[1] = new DDFCreator.HelpClass.MouseDestination(helpForm, zielPos.X + 60 + 60, zielPos.Y + 40);
            movements[2] = new DDFCreator.HelpClass.MouseDestination(helpForm, zielPos.X + 60 + 60, zielPos.Y + 40 + 20);
            movements[2].ClickItem = mainForm.menuAddSlider;

            // The walk runs on its own thread, so it continues while the context menu is opened
            // below on this thread.
            Thread t1 = new Thread(new ThreadStart(movementRun));
            t1.Start();

            mainForm.mainContextMenu.Show(helpForm, zielPos);
        }

        private void movementRun()
        {
            if (movements != null)
            {
                for (int i = 0; i < movements.Length; i++)
                {
                    DDFCreator.HelpClass.MouseDestination mouseDest = movements[i];

                    Thread mov = MoveMouseTo(mouseDest.MoveControl, mouseDest.xZIEL, mouseDest.yZIEL);
                    mov.Join();

                    // Invoke runs PerformClick on the main form's thread and waits for it to
                    // finish before the next waypoint starts.
                    if (mouseDest.ClickItem != null)
                        mainForm.Invoke(new MethodInvoker(mouseDest.ClickItem.PerformClick));
                }
            }
        }

        private Thread MoveMouseTo(DDFForm form, Point p)
        {
            return MoveMouseTo(form, p.X, p.Y);
        }

        /// <summary>
        /// Converts form-relative coordinates to screen coordinates by adding the main window's
        /// desktop position, the child form's location and fixed offsets of 10 pixels horizontally
        /// and 82 vertically.
        /// </summary>
        private Thread MoveMouseTo(DDFForm form, int posX, int posY)
        {
            return MoveMouseTo(mainForm.DesktopBounds.X + form.Location.X + 5 + 5 + posX,
                mainForm.DesktopBounds.Y + form.Location.Y + 50 + 32 + posY);
        }

        /// <summary>
        /// The target goes into fields because the thread entry point takes no arguments; the
        /// caller gets the started thread back so it can Join it.
        /// </summary>
        private Thread MoveMouseTo(int xZiel, int yZiel)
        {
            this.xZiel = xZiel;
            this.yZiel = yZiel;

            Thread t1 = new Thread(new ThreadStart(MoveMouseTo));
            t1.Start();
            return t1;
        }

        /// <summary>
        /// Each pass moves the cursor by the remaining distance divided by a countdown that starts
        /// at 40 and drops by one per pass, which keeps the step nearly constant: 400 px gives
        /// 400/40 = 10, then 390/39 = 10. The countdown restarts at 40 whenever the cursor is not
        /// where the last pass put it.
        /// </summary>
        private void MoveMouseTo()
        {
            int
                sleepTime = 40;

            Point 
                oldP = new Point(0,0);

            while (!pointReached(Cursor.Position.X, xZiel, 5) || !pointReached(Cursor.Position.Y, yZiel, 5))
            {
                if (oldP.X != Cursor.Position.X || oldP.Y != Cursor.Position.Y)
                {
                    sleepTime = 40;
                }

                double
                    x = xZiel - Cursor.Position.X,
                    y = yZiel - Cursor.Position.Y,
                    gesL = Math.Sqrt(x * x + y * y);
                
                double 
                    speed = gesL / sleepTime--;

                int
                    xN = (int)((x / gesL) * speed),
                    yN = (int)((y / gesL) * speed),
                    xAlt = Cursor.Position.X,
                    yAlt = Cursor.Position.Y;

                oldP = new Point(xAlt + xN, yAlt + yN);

                Cursor.Position = new Point(xAlt + xN, yAlt + yN);
                Thread.Sleep(50);
                Application.DoEvents();
            }
        }

        /// <summary>
        /// True when ist lies strictly within div of ziel, so with div 5 a gap of up to 4 pixels
        /// counts as reached.
        /// </summary>
        private bool pointReached(int ist, int ziel, int div)
        {
            return (ist > ziel - div && ist < ziel + div);
        }
    }

}
