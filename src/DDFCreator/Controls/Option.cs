/*
 * Represents one choice inside an option group as a RadioButton read from a child node of the
 * group's XML, with two selection modes switched by elem.singleOptionEnable. In single mode
 * individual options are marked, while their siblings and parent panel are tinted dark to show the
 * group; otherwise a click marks the whole parent Options panel. Dragging is handed to elem, and
 * each move resizes the parent panel to enclose its options. Every option needs an Options parent,
 * which getParentOptions casts to.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;

using DDFCreator.Utils;
using DDFCreator.ControlWindows;

namespace DDFCreator.Controls {
    public class Option : RadioButton, IDDFControl {
        private XmlNode ControlNode;
        private ElementUtil elem;
        private int xStart, yStart, cTopStart, cLeftStart;
        private bool moveEnable = false;
        private HelpClass.KeyClass myKey = new HelpClass.KeyClass();

        public Option(XmlNode node, ElementUtil elem) {
            this.ControlNode = node;
            this.elem = elem;

            this.Top = Convert.ToInt32(node.Attributes["top"].InnerText);
            this.Left = Convert.ToInt32(node.Attributes["left"].InnerText);

            this.Click += new EventHandler(elem.Mouse_Click_Control_Handler);
            this.MouseDown += new MouseEventHandler(Option_MouseDown);
            this.MouseUp += new MouseEventHandler(Option_MouseUp);
            this.MouseMove += new MouseEventHandler(Option_MouseMove);
            this.KeyDown += new KeyEventHandler(Option_KeyDown);
            this.KeyUp += new KeyEventHandler(Option_KeyUp);
            // Clicks must not toggle the checked state while editing.
            this.AutoCheck = false;
            // caption is required; a missing attribute throws.
            this.Text = node.Attributes["caption"].InnerText;
            this.AutoSize = true;
            this.Height = 16;
        }   
        /// <summary>
        /// The parent must be an Options panel; any other parent makes the cast throw.
        /// </summary>
        public Options getParentOptions(){
          return (Options)this.Parent;
        }

        private void Option_MouseDown(Object sender, MouseEventArgs e) {
            if (e.Button.Equals(MouseButtons.Left)) {
                moveEnable = true;
                xStart = e.X;
                yStart = e.Y;
                cTopStart = this.Top;
                cLeftStart = this.Left;
                // The parent's baseline is saved too, so its getPositionChanged reflects this
                // drag.
                getParentOptions().savePosition();
            } else if (e.Button.Equals(MouseButtons.Right)) {
                elem.menuEnableClickOnControl(this);
                elem.demarkAllControls();
                markControl(true);
            }
            // Without Shift, single mode makes an unmarked option the only marked one and tints
            // its siblings and panel, while group mode clears everything and marks the panel,
            // which highlights all its options. With Shift the same choices toggle: single mode
            // adds or removes this option, group mode adds or removes the panel.
            if (!elem.shiftEnable) {
                if (elem.singleOptionEnable && !isMarked()){
                    elem.demarkAllControls();
                    colorAll();
                    getParentOptions().colorControl();
                    markControl(true);
                } else if (!elem.singleOptionEnable) {
                    elem.demarkAllControls();
                    decolorAll();
                    getParentOptions().markControl(true);
                }
            } else {
                if (elem.singleOptionEnable) {
                    if (!isMarked()) {
                        colorAll();
                        getParentOptions().colorControl();
                        markControl(true);
                    }else { 
                        demarkControl(true);
                    }
                } else if (!elem.singleOptionEnable) {
                    if (!getParentOptions().isMarked()) {
                        decolorAll();
                        getParentOptions().markControl(true);
                    } else {
                        getParentOptions().demarkControl(true);
                    }
                }
                
            }
            elem.scaleFrameHandler(this);
        }

        /// <summary>
        /// True when every marked control has the same parent as this option; with nothing marked
        /// the loop does not run and the result is true.
        /// </summary>
        private bool onlyOptionInSameOptionsSelected() {
            bool value = true;
            foreach (Control c in elem.markedControls.Values) {
                value &= c.Parent.Equals(this.Parent);
            }
            return value;

        }

        /// <summary>
        /// Tints unmarked siblings dark; marked ones keep their highlight.
        /// </summary>
        private void colorAll() {
            foreach (Object c in getParentOptions().Controls) {
                if (c is Option) {
                    Option opt = (Option)c;
                    if (!opt.isMarked()) opt.colorControl();
                }
            }
        }
        /// <summary>
        /// Resets every option in the group, marked or not, to the Info color.
        /// </summary>
        private void decolorAll() {
            foreach (Object c in getParentOptions().Controls) {
                if (c is Option) {
                    Option opt = (Option)c;
                    opt.decolorControl();
                }
            }
        }

        private void Option_MouseUp(Object sender, MouseEventArgs e) {
            if (moveEnable) {
                moveEnable = false;
                elem.acceptPositionHandler();
            }
        }

        private void Option_MouseMove(Object sender, MouseEventArgs e) {
            if (moveEnable) {
                int incX = e.X - xStart;
                int incY = e.Y - yStart;
                elem.controlMouseMove(incX, incY);
            }
        }
        private void Option_KeyDown(Object sender, KeyEventArgs e) {
            elem.keyDownHandler(this, e);
        }
        private void Option_KeyUp(Object sender, KeyEventArgs e) {
            elem.keyUpHandler(this, e);
        }

        /// <summary>
        /// Ignored while Shift is held. With clear set, it first re-marks according to the mode,
        /// then opens the Eigen_Options window for this option's node.
        /// </summary>
        public void openSettingsMenu(XMLUtil ddf, MultiLanguageHelper language, SettingsSaveHelper save, bool clear) {
            if (!elem.shiftEnable) {
                if (clear) {
                    elem.demarkAllControls();
                    if (elem.singleOptionEnable) {
                        colorAll();
                        getParentOptions().colorControl();
                        markControl(true);
                    } else {
                        getParentOptions().markControl(true);
                    }
                }
                Eigen_Options window = new Eigen_Options(this.ControlNode, ddf, language);
                language.TranslateAllControlls(window, window.toolTip1);
                window.Show();
            }
        }

        /// <summary>
        /// Same raster snapping by the sign of newX as the other controls; afterwards the parent's
        /// width is recomputed from its options' right edges so the panel keeps enclosing them.
        /// </summary>
        public void moveControlX(int newX) {
            int raster = elem.ddf.save.GetSettingInt("Raster");
            int restOfDivisionByRaster = this.Left % raster;
            if (!elem.altEnabled && restOfDivisionByRaster != 0) {
                if (newX > 0) {
                    this.Left += (raster - restOfDivisionByRaster);
                } else if (newX < 0) {
                    this.Left -= restOfDivisionByRaster;
                }
            } else {
                this.Left += newX;
            }
            getParentOptions().Width = getParentOptions().getOptionsPanelSize(false);
        }
        /// <summary>
        /// After the vertical move, the parent's height follows the options' bottom edges.
        /// </summary>
        public void moveControlY(int newY) {
            int raster = elem.ddf.save.GetSettingInt("Raster");
            int restOfDivisionByRaster = this.Top % raster;
            if (!elem.altEnabled && restOfDivisionByRaster != 0) {
                if (newY > 0) {
                    this.Top += (raster - restOfDivisionByRaster);
                } else if (newY < 0) {
                    this.Top -= restOfDivisionByRaster;
                }
            } else {
                this.Top += newY;
            }
            getParentOptions().Height = getParentOptions().getOptionsPanelSize(true);
        }
        
        /// <summary>
        /// The isMarked guard keeps the key from being added twice; with selfInput false, as the
        /// parent panel calls it, only the highlight and focus change.
        /// </summary>
        public void markControl(bool selfInput) {
            if (!isMarked()) {
                this.BackColor = SystemColors.Highlight;
                if (selfInput) {
                    elem.markedControls.Add(myKey, this);
                }
                this.Focus();
            }
        }
        
        /// <summary>
        /// When marked, single mode drops the option back to the group tint, and if no option in
        /// the group stays marked the whole group and panel return to Info; group mode turns it
        /// Info. Independently, without Shift the whole group and panel are reset to Info.
        /// </summary>
        public void demarkControl(bool selfErase) {
            if (isMarked()) {
                if(selfErase){
                    elem.markedControls.Remove(myKey);
                }
                if (elem.singleOptionEnable) {
                    this.BackColor = SystemColors.ControlDark;
                    bool erase = true;
                    foreach (Object c in getParentOptions().Controls) {
                        if (c is Option) {
                            erase &= !((Option)c).isMarked();
                        }
                    }
                    if (erase) {
                        decolorAll();
                        getParentOptions().decolorControl();
                    }
                } else {
                    this.BackColor = SystemColors.Info;
                }
            }
            if (!elem.shiftEnable) {
                decolorAll();
                getParentOptions().decolorControl();
            }
        }

        public bool isMarked() { return elem.markedControls.ContainsValue(this); }

        public XmlNode getXmlNode() { return ControlNode; }

        public bool getPositionChanged() { return ((this.Left != cLeftStart) || (this.Top != cTopStart)); }

        public IDDFControl containsControl(Control searchControl) { return null; }

        /// <summary>
        /// Option controls have no scale rectangle, so both calls do nothing.
        /// </summary>
        public void removeRectangle() { }

        public void drawRectangle() { }

        /// <summary>
        /// The dark tint shows group membership in single-option mode; Info is the idle color.
        /// </summary>
        public void colorControl() { BackColor = SystemColors.ControlDark; }

        public void decolorControl() { BackColor = SystemColors.Info; }

        public bool isDeletable() { return true; }

        public bool hasProperties() { return true; }

        public int maxCountInDDF() { return -1; }

        public void getHelpControlSize() { }
    }
}
