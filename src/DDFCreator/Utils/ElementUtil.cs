/*
 * Holds the editing state of one open document form: its file path, the list of files to pack with
 * it, the marked controls and the rubber-band selection panel. Mouse and key handlers mark, move,
 * copy and delete controls. Their changes go to the XMLUtil and appear after ddf.refresh or
 * refresh, which clears the form and has ParseDDFUtil rebuild it from the XML. Copied controls
 * live in static fields, so a paste works across instances. Only the first instance subscribes to
 * the shared context menu, and it forwards each popup to the active form's ElementUtil.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DDFCreator.OtherWindows;
using DDFCreator.Controls;
using DDFCreator.HelpClass;
using System.Drawing;

namespace DDFCreator.Utils
{
	/**
	 * Ein ElementUtil hält alle Informationen über ein bestimmtes DDF-Form
	 * vor. Es arbeitet den XML-Code für dieses Element ab und bestimmt die
	 * darzustellenden Elemente
	*/
	public class ElementUtil
	{
        public static string applicationName = "DDFCreator2.exe";
        public static string updateApplicationName = "Update_DDFCreater2.exe";
		public Form1 mainForm;
		public XMLUtil ddf;
        private MultiLanguageHelper language;
        private SettingsSaveHelper save;
        public ParseDDFUtil parseUtil;
        private PathElement actualLoadedPath;
        /// <summary>
        /// Static, so that across all instances only one Popup subscription is made on the shared
        /// context menu.
        /// </summary>
        private static bool firstInstanze = true;

        public static bool DebugMode = false;

        public int PanelLeft = 20;
        public int PanelTop = 20;
        public bool firstLoad = false;//Zum aktualisieren von PanelX/Y
        public bool loadDDF = false;//Zum erkennen, ob die DDF ganz neu aufgebaut werden soll. (Wird seltsamerweise auch beim F5 drücken gebraucht)
        /// <summary>
        /// Anchor point of the rubber-band selection, taken at left mouse down and used for the
        /// click hit test on mouse up.
        /// </summary>
        private int panelX;
        private int panelY;
        private DDFForm myForm;
        /// <summary>
        /// Files to be packed with the document, unique by file name ignoring case; see addPath.
        /// </summary>
        private List<PathElement> pathList = new List<PathElement>();

        /// <summary>
        /// Static copy buffer shared by every instance, so controls copied in one form can be
        /// pasted in another.
        /// </summary>
        public static List<IDDFControl> copyControls;
        public static DDFForm copyForm;

        /// <summary>
        /// The current selection; this class reads, iterates and clears it.
        /// </summary>
        public Dictionary<KeyClass, IDDFControl> markedControls = new Dictionary<KeyClass, IDDFControl>();

        public bool shiftEnable = false;
        public bool altEnabled = false;
        public bool singleOptionEnable = false;
        /// <summary>
        /// Reused rubber-band panel; its size is kept at 0 outside a drag, because mouse up treats
        /// a size under 5 as a plain click.
        /// </summary>
        private Panel selectPanel = new Panel();
        private bool selectPanelEnable = false;

		public ElementUtil(Form1 newForm, XMLUtil util, SettingsSaveHelper newSave, MultiLanguageHelper newLanguage)
	{
			mainForm = newForm;
			ddf = util;
            save = newSave;
            language = newLanguage;

            if (firstInstanze)
            {
                mainForm.mainContextMenu.Popup += new System.EventHandler(mainContextMenu_Popup);
                firstInstanze = false;
            }

			parseUtil = new ParseDDFUtil(util, newLanguage, this, newSave);
           
            selectPanel.Height = selectPanel.Width=0;
		}

        public DDFForm ElemForm
        {
            get
            {
                return myForm;
            }
            set
            {
                myForm = value;
                // Keeps the parser's form in step with this one, since refresh rebuilds controls
                // through parseUtil.
                parseUtil.DDF_Form = value;
            }
        }

        public string ActualPath
        {
            get
            {
                // Returns "" when no path has been set; DDFZipUtil builds the XML entry name from
                // this value.
                if (actualLoadedPath != null)
                {
                    return actualLoadedPath.getFileName();
                }
                else
                {
                    return "";
                }
            }
            set
            {
                // Each assignment replaces the PathElement with a new one built from the string.
                actualLoadedPath = new PathElement(value);

            }
        }

        public PathElement ActualPathElement
        {
            get
            {
                return actualLoadedPath;
            }
        }

        /// <summary>
        /// The form is emptied and the selection dropped before parsing, so no stale controls or
        /// marks survive. The controls are then added from FormList. Resetting firstLoad and
        /// loadDDF afterwards makes the loadDDF flag apply to one rebuild only.
        /// </summary>
        public void refresh()
        {
            myForm.FormList.clearAll();
            myForm.Controls.Clear();
            myForm.refreshSize();
            markedControls.Clear();
            parseUtil.parseDDF(loadDDF);

            myForm.FormList.AddAllControlsToForm();
            firstLoad = false;
            loadDDF = false;
        }

        #region Panel_Upload
		/**
		 * Mausrichtung rechts: öffnet das Kontextmenu und passt es an die aktuelle
		* Mausposition im Panel an. Wird die Maus nicht in einem Control ausgeführt,
		* dann wird automatisch boi mouse_up ein Panel als "rohe Fläche" übergeben.
		* 
		* Maustaste links: erstellt ein Panel, mit dessen Hilfe bereite mehrere
		* Controls auf einmal markiert werden können. 
		*/
		public void panel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DDFForm senderForm = (DDFForm)sender;
			if (e.Button.Equals(MouseButtons.Right))
			{

				// The right-click position is stored in the XMLUtil together with inDDF, and only
				// the add menus are enabled, since nothing is marked after demarkAllControls.
				ddf.MouseLeft = e.X; 
				ddf.MouseTop = e.Y;
				ddf.inDDF = true;

				mainForm.SetEnableMenu("delete",false);
                mainForm.SetEnableMenu("move", false);
                mainForm.SetEnableMenu("scale", false);
                mainForm.SetEnableMenu("properties", false);
                mainForm.SetEnableMenu("add", true);
                mainForm.setAllAddMenuesButOptions(true);

				demarkAllControls();
			}
            if (e.Button.Equals(MouseButtons.Left))
            {
                
                // The drag starts as a zero-sized panel at the click point; panel_MouseMove grows
                // it.
                selectPanel.Top = panelY = e.Y;
                selectPanel.Left = panelX = e.X;
                selectPanelEnable = true;

                selectPanel.BackColor = SystemColors.Info;
                selectPanel.ForeColor = Color.Black;
                selectPanel.BorderStyle = BorderStyle.FixedSingle;
                myForm.Controls.Add(selectPanel);
            }
		}

        public void panel_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            DDFForm senderForm = (DDFForm)sender;

                // The previous selection is kept only for a left-button release with Shift held,
                // so Shift extends the selection.
                if (!shiftEnable || !e.Button.Equals(MouseButtons.Left) )
                {
                    demarkAllControls();
                }

                foreach (Control c in myForm.Controls)
                {
                    //Wird ein Control von einem Selektionspanel erfasst, so wird es markiert
                    if (c is IDDFControl && c is Control)
                    {
                        // Only controls lying wholly inside the dragged rectangle are marked; see
                        // isInSelectionPanel.
                        if (isInSelectionPanel(c))
                        {
                            ((IDDFControl)c).markControl(true);
                        }
                    }
                }//end foreach


                myForm.Controls.Remove(selectPanel);
                selectPanelEnable = false;

                //Beim normalen Mausklick pten
                if (selectPanel.Height < 5 && selectPanel.Width < 5)
                {
                    DDFForm myDDFForm = (DDFForm)sender;
                    foreach (Control ctrl in myDDFForm.Controls)
                    {
                        if (ctrl is Line)
                        {
                            if (panelY > ctrl.Top - 4 && panelY < ctrl.Top + ctrl.Height + 4)
                            {
                                if (panelX > ctrl.Left - 4 && panelX < ctrl.Left + ctrl.Width + 4)
                                {
                                    ((Line)ctrl).markControl(true);
                                    scaleFrameHandler((Line)ctrl);//Seltsamerweise mit dabei, so kann man ihn nich so schlecht treffen
                                    break;//Wir sind durch
                                }
                            }
                        }
                    }//End foreach
                }
                // Resetting the size keeps the next mouse up from reusing this drag's rectangle.
                selectPanel.Height = selectPanel.Width = 0;
        }

        public void mainContextMenu_Popup(object sender, EventArgs e)
        {
            // Nur das erste ElementUtil hängt am gemeinsamen Kontextmenü: es gilt dem aktiven DDF-Fenster
            if (mainForm.ActiveDDF != null && mainForm.ActiveDDF.Elem != this)
            {
                mainForm.ActiveDDF.Elem.mainContextMenu_Popup(sender, e);
                return;
            }
            // The undo menu shows the backup count, for example "Back (3)"; copy and cut need a
            // selection and paste needs the static buffer.
            mainForm.menuBack.Text = language.GetTranslation("menuBack") + " (" + ddf.getBackUpTableCount() + ")";

            mainForm.menuCopy.Enabled = mainForm.menuCut.Enabled = markedControls.Count > 0;
            mainForm.menuPaste.Enabled = (copyControls != null);
        }

        private bool isInSelectionPanel(Control cont)
        {
            // Containment is strict on all four sides. With Top 10 and Height 50, a control needs
            // Top above 10 and a bottom edge below 60, so a control touching the border is not
            // selected.
            if (cont.Top > selectPanel.Top && cont.Top + cont.Height < selectPanel.Height + selectPanel.Top)
            {
                if (cont.Left > selectPanel.Left && cont.Left + cont.Width < selectPanel.Width + selectPanel.Left)
                {
                    //Control should be marked
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Control_Methoden
        public void demarkAllControls(){
            foreach (IDDFControl ctrl in markedControls.Values)
            {
                ctrl.demarkControl(false);
            }

            // The dictionary is cleared after the loop, once every control has been told to drop
            // its mark.
            markedControls.Clear();
        }

        #region mouse_move
        /**
		 * Speichert dir jeweiligen Koordinaten der Maus in seinen StatusBarPanel
		*/
        public void panel_MouseMove(object sender, MouseEventArgs e)
        {
            //Panel selektionsverarbeitung
            if (selectPanelEnable)
            {
                // A drag to the left or upwards moves the panel origin and flips the sign. For
                // example, panelX 100 and e.X 60 give Left 60 and Width 40.
                int divX = e.X-panelX;
                int divY = e.Y-panelY;

               if (divX < 0)
               {
                   selectPanel.Left = panelX + divX;
                   divX *= -1;
               }

               if (divY < 0)
               {
                   selectPanel.Top = panelY + divY;
                   divY *= -1;
               }

               selectPanel.Width = divX;
               selectPanel.Height = divY;
            }
            mainForm.statusBarPanelKey.Text = "X: " + e.X + ", Y: " + e.Y;
        }

        /**
         * Überprüft ob der Parameter durch konfigurierten Raster zu teilen ist oder der
         * Raster auf "unendlich" steht
         */
        public bool checkRaster(int Mouse)
        {
            // A grid setting of 0 accepts every value. Otherwise the value must be a multiple:
            // with grid 10, 20 and -20 pass but 25 does not.
            if (ddf.save.GetSettingInt("Raster") == 0)
            {
                return true;
            }
            else
            {
                return (Mouse % ddf.save.GetSettingInt("Raster")) == 0;
            }
        }

        private void deleteMarkedControls()
        {
            // The deletions are wrapped between backupRecord(true) and backupRecord(false), the
            // same pairing acceptPositionHandler uses.
            ddf.backupRecord(true);
            foreach (IDDFControl ctrl in markedControls.Values)
            {
                deleteControl(ctrl);
            }
            ddf.backupRecord(false);
        }

        public void deleteControl(IDDFControl control)
        {
            if (control.isDeletable())
            {
                // Only the XML node is removed; the form shows the change after the caller runs
                // ddf.refresh, as Cut and the Delete key do.
                ddf.deleteControl(control.getXmlNode());
            }
        }

        public void Mouse_Click_Control_Handler(object sender, System.EventArgs e)
        {
            // Click events are turned into double clicks by mainForm.checkDoubleClick; this class
            // does no timing of its own.
            if (mainForm.checkDoubleClick(sender))
            {
                Mouse_DoubleClick_Control_Handler(sender, e);
            }
        }

        /**
         * Prüft ob die Control, welche doppelgeklickt wurde, selbst oder in einem Kindel ein 
         * IDDFControl ist und deshalb zu öffnen ist.
         */
        public void Mouse_DoubleClick_Control_Handler(object sender, System.EventArgs e)
        {
            if (sender is IDDFControl && ((IDDFControl)sender).hasProperties())
            {
                ((IDDFControl)sender).openSettingsMenu(ddf, language, save,true);

            }
           else {
                // When the clicked control is a child part, the first marked control that contains
                // it and has properties opens its settings.
                foreach(IDDFControl ci in markedControls.Values)
                {
                    IDDFControl cci = ci.containsControl((Control)sender);

                    if (cci != null && cci.hasProperties())
                    {
                        cci.openSettingsMenu(ddf, language, save,true);
                        break;
                    }
                }
            }
        }

        /**
         * Mausbewegung. Ein Control kann nur in X- oder/und Y-Richtung verschoben,
         * deshalb müssen X und Y getrennt behandelt werden
         */
        public void controlMouseMove(int divX, int divY)
        {
            
            // Alt bypasses the grid, and each axis is checked on its own. With grid 10, a drag of
            // (10, 7) moves the marked controls only horizontally.
            bool X = (altEnabled || checkRaster(divX));
            bool Y = (altEnabled || checkRaster(divY));//Alt aktiviert

            foreach (IDDFControl ci in markedControls.Values)
            {
                if (X){
                    ci.moveControlX(divX);
                }

                if (Y)
                {
                    ci.moveControlY(divY);
                }
            }
        }

        /**
         * Zeichent den Rahmen um eine Control, welche durch Line übergeben wird
         */
        public void scaleFrameHandler(IDDFControl ci)
        {
            // Nothing happens for an unmarked control; otherwise only ci keeps a frame among the
            // marked controls.
            if (ci.isMarked())
            {
                foreach (IDDFControl ctrl in markedControls.Values)
                {
                    if (!ctrl.Equals(ci))
                    {
                        ctrl.removeRectangle();
                    }
                    else
                    {
                        ctrl.drawRectangle();
                    }
                }
            }
        }

        /**
         * Speichert die neue Position einer Control ab. Die Control werden verschoben,
         * wenn innerhalb der DDF geklickt wurde,
        */
        public void acceptPositionHandler()
        {
            ddf.backupRecord(true);
            foreach (IDDFControl ci in markedControls.Values)
            {
                // Only controls that report a changed position are written back to the XML.
                if (ci.getPositionChanged())
                {
                    ddf.acceptPosition(ci);
                }
            }
            ddf.backupRecord(false);
        }
        #endregion

        #region Key_events
        /** 
         * Allgemeine Tastenkombinationen werden abgehandelt
         */
        public void normalKeyFunktions(KeyEventArgs e)
        {
            /**
             * Shift wird für das Mehrfachauswählen gebraucht
             */
            if (e.Shift)
            {
                // Shift is tested first in this else-if chain, so for example Shift+Ctrl+C only
                // sets shiftEnable and does not copy.
                shiftEnable = true;
            }
            else if (e.Control && e.KeyCode == Keys.C)//STRG + c
            {
                Copy();

            }
            else if (e.Control && e.KeyCode == Keys.V)//STRG + v
            {
                Paste();

            }
            else if (e.Control && e.KeyCode == Keys.X)//STRG + x
            {
                Cut();
            }
            else if (e.Control && e.KeyCode == Keys.Z && ddf.getBackUpTableCount() > 0)//STRG + z
            {
                // Undo runs only while backups exist; the restored XML is shown by the refresh.
                ddf.restoreBack();
                ddf.refresh();
            }

            /**
             * Alt ist gedrückt und deshalb kein richtiges ein- ausschalten des Rasters möglich
             */
            else if (e.Alt)
            {
                altEnabled = true;
            }
            /**
             * ST+ @ schlatet der Einzeloptionsdurchschalter an oder aus
             */
            else if (e.KeyCode == Keys.OemQuestion)
            {
                singleOptionEnable = !singleOptionEnable;

                if (singleOptionEnable)
                {
                    mainForm.statusBarPanelKey.Text = language.GetTranslation("stringMoveSingleOption");
                    mainForm.statusBarPanelSTRG.Text = language.GetTranslation("stringKeySTRG");
                }
                else
                {
                    mainForm.statusBarPanelKey.Text = "";
                    mainForm.statusBarPanelSTRG.Text = "";
                }
            }

            /**
            * Entf: markierte Controls löschen
            */
            else if (e.KeyCode == Keys.Delete)
            {
                deleteMarkedControls();
                ddf.refresh();
            }
                
        }

        /**
         * Nutzer hat HochPfeil, RuntePfeil, etc. gedrückt. Behandlung hier
         */
        public void keyDownHandler(IDDFControl ci, KeyEventArgs e)
        {
            System.Console.WriteLine(e.KeyValue);

            normalKeyFunktions(e);
            
            /**
             * HochPfeil
             */
            if (e.KeyCode == Keys.Up)
            {
                // Arrow keys move the selection by one grid step, negative for up and left; with
                // grid 0 nothing moves. Setting Enabled false and then true restarts the timer's
                // interval.
                moveControlsViaKey(-save.GetSettingInt("Raster"), true);
                mainForm.timerKeyMove.Enabled = false;
                mainForm.timerKeyMove.Enabled = true;
            }
            /**
             * RunterPfeil
             */
            else if (e.KeyCode == Keys.Down)
            {
                moveControlsViaKey(save.GetSettingInt("Raster"), true);
                mainForm.timerKeyMove.Enabled = false;
                mainForm.timerKeyMove.Enabled = true;
            }
            /**
             * RechtsPfeil
             */
            else if (e.KeyCode == Keys.Right)
            {
                moveControlsViaKey(save.GetSettingInt("Raster"), false);
                mainForm.timerKeyMove.Enabled = false;
                mainForm.timerKeyMove.Enabled = true;
            }
            /**
             * LinksPfeil
             */
            else if (e.KeyCode == Keys.Left)
            {
                moveControlsViaKey(-save.GetSettingInt("Raster"), false);
                mainForm.timerKeyMove.Enabled = false;
                mainForm.timerKeyMove.Enabled = true;
            }
            
        }

        /**
         * Verschieben in X bzw. Y-Richtung
         */
        private void moveControlsViaKey(int div, bool Y)
        {
            foreach (IDDFControl ctrl in markedControls.Values)
            {
                if (!Y)
                {
                    ctrl.moveControlX(div);
                }
                else
                {
                    ctrl.moveControlY(div);
                }
            }
        }
        /**
         * Nutzer hat die Tasten HochPfeil, RuntePfeil, etc. losgelassen. Behandlung hier
         */
        public void keyUpHandler(IDDFControl ci, KeyEventArgs e)
        {
            // Any key release clears both flags, whichever key was let go.
            if (shiftEnable)
            {
                shiftEnable = false;
            }
            
            if (altEnabled)
            {
                altEnabled = false;
            }
            
        }
        #endregion

        #region Mouse_Enables
        public void menuEnableClickOnControl(IDDFControl ci)
        {
            mainForm.SetEnableMenu("delete", ci.isDeletable());
            mainForm.SetEnableMenu("properties", ci.hasProperties());
            
            // For an Option the add menu stays enabled, with setAllAddMenuesButOptions(false); for
            // any other control add is disabled.
            if (ci is Option)
            {
                mainForm.SetEnableMenu("add", true);
                mainForm.setAllAddMenuesButOptions(false);
            }
            else
            {
                mainForm.SetEnableMenu("add", false);
            }
        }
        #endregion

        /**
         * Fügt dem Element einen Pfad hinzu.
         * Ist der Pfad schon vorhanden, so wird auf die Methode gleich wieder zurückgesprungen
         */
        public void addPath(PathElement newPath)
        {
            foreach (PathElement e in pathList)
            {
                // The match ignores case, so the first entry for a file name is kept and later
                // ones are dropped.
                if (String.Compare(e.getFileName(), newPath.getFileName(), true) == 0)
                {
                    return;
                }
            }
            pathList.Add(newPath);
        }

        public void clearPathList()
        {
            pathList.Clear();
        }

        public List<PathElement> getPaths()
        {
            // Returns the list itself, not a copy, so callers see later additions and
            // clearPathList.
            return pathList;
        }
        #endregion

        #region Kopieren

        public void Cut()
        {
            // Copy runs before deletion, so copyControls and the clipboard hold the cut controls.
            Copy();
            deleteMarkedControls();
            ddf.refresh();
        }

        public void Copy()
        {
            // An empty selection leaves the earlier copy buffer and clipboard unchanged.
            if (markedControls.Count > 0)
            {
                copyForm = myForm;
                string comp = "";
                copyControls = new List<IDDFControl>();
                foreach (IDDFControl ctrl in markedControls.Values)
                {
                    // The clipboard gets each node's OuterXml as text, one per line; pasting uses
                    // copyControls instead.
                    comp = comp + ctrl.getXmlNode().OuterXml + "\n";
                    copyControls.Add(ctrl);
                }
                Clipboard.SetDataObject(comp);
                
                
            }
        }

        public void Paste()
        {
            if (copyControls != null)
            {
                // The copied controls are added under "form" and shown by the refresh.
                ddf.addNodeArray(copyControls, "form");
                ddf.refresh();
            }
        }
        #endregion

        #region Übergangsfunktionen
        public static string cdDotDot(string folder)
        {
            // The scan starts one before the end, so a trailing backslash is skipped. Both
            // "C:\a\b\" and "C:\a\b" give "C:\a"; a string with no backslash, or shorter than two
            // characters, gives "".
            for (int myPos = folder.Length - 2; myPos >= 0; myPos--)
            {
                if (folder[myPos] == '\\')
                {
                    return folder.Substring(0, myPos);
                }
            }
            return "";
        }
        #endregion


    }//End Class
}//End namespace
