/*
 * Shows detected issues as a checkable tree, with one root per CheckNode and its CheckAttribute
 * children, and keeps a map from each tree node to its CheckElement. Selecting a tree node makes
 * that element current, fills the comment box and sets the radio buttons and user value from it.
 * The radio and text handlers then write the user's choice back into the current element. OK and
 * the apply button both first copy every checkbox state into ApplyChange. Apply then asks the
 * parser for a new list and rebuilds the tree, while OK closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DDFCreator.HelpClass;
using DDFCreator.Utils;

namespace DDFCreator.OtherWindows
{
    public class CheckList : Form
    {
        MultiLanguageHelper language;

        List<CheckNode> checkList;

        ParseDDFUtil parser;

        ButtonTimer okTimer;

        /// <summary>
        /// Keys are the TreeNode objects themselves, created fresh on each rebuild. Values are the
        /// CheckNode for a root and the CheckAttribute for a child.
        /// </summary>
        Dictionary<TreeNode, CheckElement> linkNodesToElements = new Dictionary<TreeNode, CheckElement>();

        /// <summary>
        /// Element last selected in the tree. It is null until the first selection, so the radio
        /// and text handlers do nothing before then.
        /// </summary>
        CheckElement actualElement = null;

        private TreeView treeViewNodes;
        private RichTextBox richTextBoxComment;
        private Button buttonAbbrechen;
        private Button buttonOK;
        private RadioButton radioButtonDelete;
        private RadioButton radioButtonDefault;
        private RadioButton radioButtonUser;
        private TextBox textBoxUserValue;
        private Label labelUserValue;
        private Button buttonUebernehmen;
        private IContainer components = null;

        public CheckList(List<CheckNode> newCheckList, MultiLanguageHelper newLang, ParseDDFUtil newParser)
            : base()
        {
            InitializeComponent();

            language = newLang;

            checkList = newCheckList;

            parser = newParser;

            // Started only when the list comes back empty, and stopped by the cancel button.
            okTimer = new ButtonTimer(buttonOK, 5);

            parseCheckList();
        }

        private void treeViewNodes_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting a child's Checked raises AfterCheck for that child in turn, so a parent's
            // state spreads through the whole subtree. Checking a child never changes its parent.
            foreach (TreeNode child in e.Node.Nodes)
            {
                child.Checked = e.Node.Checked;
            }
        }

        private void treeViewNodes_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (linkNodesToElements.ContainsKey(e.Node))
            {
                CheckElement ce = linkNodesToElements[e.Node];

                if (ce != null)
                {
                    // Informationen zu dem Element anzeigen
                    // Set before the radio buttons are changed below, because their CheckedChanged
                    // handlers write into actualElement.
                    actualElement = ce;

                    richTextBoxComment.Text = ce.getCommentString(language);
                    // An option can be chosen only if the element allows it. The element's current
                    // Option is still shown checked even when its button is disabled.
                    radioButtonDefault.Enabled = ce.optionDefault;
                    radioButtonDelete.Enabled = ce.optionDelete;
                    radioButtonUser.Enabled = ce.optionUser;

                    switch (ce.Option)
                    {
                        case CheckElement.OptionState.Delete:
                            radioButtonDelete.Checked = true;
                            // Every button is set explicitly so no earlier selection stays
                            // checked. Handlers act only for the button that becomes checked, and
                            // they reassign the Option just read.
                            radioButtonDefault.Checked = radioButtonUser.Checked = false;
                            textBoxUserValue.Text = "";
                            break;
                        case CheckElement.OptionState.Default:
                            radioButtonDefault.Checked = true;
                            radioButtonDelete.Checked = radioButtonUser.Checked = false;
                            textBoxUserValue.Text = "";
                            break;
                        case CheckElement.OptionState.User:
                            radioButtonUser.Checked = true;
                            radioButtonDelete.Checked = radioButtonDefault.Checked = false;
                            textBoxUserValue.Text = ce.NewValue;
                            break;
                        default:
                            // Any other Option shows no button checked and leaves the element's
                            // Option unchanged.
                            radioButtonUser.Checked = radioButtonDelete.Checked = radioButtonDefault.Checked = false;
                            textBoxUserValue.Text = "";
                            break;
                    }

                    textBoxUserValue.Enabled = radioButtonUser.Checked;

                }

            }
        }

        private void parseCheckList()
        {
            // Tree and map are both cleared so that after an apply no entry points at an element
            // of the previous list.
            treeViewNodes.Nodes.Clear();

            linkNodesToElements.Clear();

            richTextBoxComment.Text = "";

            foreach (CheckNode cn in checkList)
            {
                TreeNode tnNode = new TreeNode(cn.Node.Name + "   <Node>");
                linkNodesToElements.Add(tnNode, cn);

                foreach (CheckAttribute ca in cn.getAttributes())
                {
                    TreeNode tnAttribute = new TreeNode(ca.Attribute.Name + "   <Attribute>");
                    linkNodesToElements.Add(tnAttribute, ca);
                    tnNode.Nodes.Add(tnAttribute);
                }

                treeViewNodes.Nodes.Add(tnNode);
            }

            // Selecting the first root raises AfterSelect, which fills the comment box and option
            // controls for it.
            if (treeViewNodes.Nodes.Count > 0)
            {
                treeViewNodes.Select();
                treeViewNodes.SelectedNode = treeViewNodes.Nodes[0];
                this.Text = language.GetTranslation("checkListHeadline");
            }
            else
            {
                // With nothing left to check, applying is disabled, the title changes and okTimer
                // starts.
                buttonUebernehmen.Enabled = false;
                this.Text = language.GetTranslation("checkListHeadline2");
                okTimer.Start();
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Checkbox states are copied into the elements before closing so the caller can read
            // ApplyChange on each of them.
            setApplyChange();
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonAbbrechen_Click(object sender, EventArgs e)
        {
            okTimer.Stop();
            this.DialogResult = DialogResult.Abort;
            Close();
        }

        private void buttonUebernehmen_Click(object sender, EventArgs e)
        {
            setApplyChange();
            // The list returned by applyAndCheck replaces checkList and the tree is rebuilt from
            // it, so every checkbox starts unchecked again.
            checkList = parser.applyAndCheck();
            parseCheckList();
        }

        private void setApplyChange()
        {
            // Walks the roots here and their descendants through the overload, setting each mapped
            // element's ApplyChange to its tree node's checkbox. Unchecked nodes get false rather
            // than being skipped.
            foreach (TreeNode tnParent in treeViewNodes.Nodes)
            {
                if (linkNodesToElements.ContainsKey(tnParent))
                {
                    CheckElement ce = linkNodesToElements[tnParent];
                    if (ce != null)
                        ce.ApplyChange = tnParent.Checked;
                }
                setApplyChange(tnParent);
            }
        }

        private void setApplyChange(TreeNode node)
        {
            foreach (TreeNode tnChild in node.Nodes)
            {
                if (linkNodesToElements.ContainsKey(tnChild))
                {
                    CheckElement ce = linkNodesToElements[tnChild];
                    if (ce != null)
                        ce.ApplyChange = tnChild.Checked;
                }
                setApplyChange(tnChild);
            }
        }

        private void InitializeComponent()
        {
            this.treeViewNodes = new System.Windows.Forms.TreeView();
            this.richTextBoxComment = new System.Windows.Forms.RichTextBox();
            this.buttonAbbrechen = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.radioButtonDelete = new System.Windows.Forms.RadioButton();
            this.radioButtonDefault = new System.Windows.Forms.RadioButton();
            this.radioButtonUser = new System.Windows.Forms.RadioButton();
            this.textBoxUserValue = new System.Windows.Forms.TextBox();
            this.labelUserValue = new System.Windows.Forms.Label();
            this.buttonUebernehmen = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeViewNodes
            // 
            this.treeViewNodes.CheckBoxes = true;
            this.treeViewNodes.Location = new System.Drawing.Point(12, 12);
            this.treeViewNodes.Name = "treeViewNodes";
            this.treeViewNodes.Size = new System.Drawing.Size(170, 300);
            this.treeViewNodes.TabIndex = 0;
            this.treeViewNodes.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeViewNodes_AfterCheck);
            this.treeViewNodes.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewNodes_AfterSelect);
            // 
            // richTextBoxComment
            // 
            this.richTextBoxComment.Location = new System.Drawing.Point(192, 12);
            this.richTextBoxComment.Name = "richTextBoxComment";
            this.richTextBoxComment.ReadOnly = true;
            this.richTextBoxComment.Size = new System.Drawing.Size(188, 299);
            this.richTextBoxComment.TabIndex = 1;
            this.richTextBoxComment.Text = "";
            // 
            // buttonAbbrechen
            // 
            this.buttonAbbrechen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonAbbrechen.Location = new System.Drawing.Point(135, 411);
            this.buttonAbbrechen.Name = "buttonAbbrechen";
            this.buttonAbbrechen.Size = new System.Drawing.Size(120, 32);
            this.buttonAbbrechen.TabIndex = 18;
            this.buttonAbbrechen.Text = "controlCancel";
            this.buttonAbbrechen.Click += new System.EventHandler(this.buttonAbbrechen_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(10, 411);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(120, 32);
            this.buttonOK.TabIndex = 17;
            this.buttonOK.Text = "controlOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // radioButtonDelete
            // 
            this.radioButtonDelete.AutoSize = true;
            this.radioButtonDelete.Location = new System.Drawing.Point(12, 323);
            this.radioButtonDelete.Name = "radioButtonDelete";
            this.radioButtonDelete.Size = new System.Drawing.Size(110, 17);
            this.radioButtonDelete.TabIndex = 19;
            this.radioButtonDelete.TabStop = true;
            this.radioButtonDelete.Text = "radioButtonDelete";
            this.radioButtonDelete.UseVisualStyleBackColor = true;
            this.radioButtonDelete.CheckedChanged += new System.EventHandler(this.radioButtonDelete_CheckedChanged);
            // 
            // radioButtonDefault
            // 
            this.radioButtonDefault.AutoSize = true;
            this.radioButtonDefault.Location = new System.Drawing.Point(12, 346);
            this.radioButtonDefault.Name = "radioButtonDefault";
            this.radioButtonDefault.Size = new System.Drawing.Size(113, 17);
            this.radioButtonDefault.TabIndex = 20;
            this.radioButtonDefault.TabStop = true;
            this.radioButtonDefault.Text = "radioButtonDefault";
            this.radioButtonDefault.UseVisualStyleBackColor = true;
            this.radioButtonDefault.CheckedChanged += new System.EventHandler(this.radioButtonDefault_CheckedChanged);
            // 
            // radioButtonUser
            // 
            this.radioButtonUser.AutoSize = true;
            this.radioButtonUser.Location = new System.Drawing.Point(12, 369);
            this.radioButtonUser.Name = "radioButtonUser";
            this.radioButtonUser.Size = new System.Drawing.Size(101, 17);
            this.radioButtonUser.TabIndex = 21;
            this.radioButtonUser.TabStop = true;
            this.radioButtonUser.Text = "radioButtonUser";
            this.radioButtonUser.UseVisualStyleBackColor = true;
            this.radioButtonUser.CheckedChanged += new System.EventHandler(this.radioButtonUser_CheckedChanged);
            // 
            // textBoxUserValue
            // 
            this.textBoxUserValue.Location = new System.Drawing.Point(192, 366);
            this.textBoxUserValue.Name = "textBoxUserValue";
            this.textBoxUserValue.Size = new System.Drawing.Size(188, 20);
            this.textBoxUserValue.TabIndex = 22;
            this.textBoxUserValue.TextChanged += new System.EventHandler(this.textBoxUserValue_TextChanged);
            // 
            // labelUserValue
            // 
            this.labelUserValue.AutoSize = true;
            this.labelUserValue.Location = new System.Drawing.Point(189, 346);
            this.labelUserValue.Name = "labelUserValue";
            this.labelUserValue.Size = new System.Drawing.Size(78, 13);
            this.labelUserValue.TabIndex = 23;
            this.labelUserValue.Text = "labelUserValue";
            // 
            // buttonUebernehmen
            // 
            this.buttonUebernehmen.Location = new System.Drawing.Point(260, 411);
            this.buttonUebernehmen.Name = "buttonUebernehmen";
            this.buttonUebernehmen.Size = new System.Drawing.Size(120, 32);
            this.buttonUebernehmen.TabIndex = 24;
            this.buttonUebernehmen.Text = "controlApply";
            this.buttonUebernehmen.Click += new System.EventHandler(this.buttonUebernehmen_Click);
            // 
            // CheckList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(403, 458);
            this.Controls.Add(this.buttonUebernehmen);
            this.Controls.Add(this.labelUserValue);
            this.Controls.Add(this.textBoxUserValue);
            this.Controls.Add(this.radioButtonUser);
            this.Controls.Add(this.radioButtonDefault);
            this.Controls.Add(this.radioButtonDelete);
            this.Controls.Add(this.buttonAbbrechen);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.richTextBoxComment);
            this.Controls.Add(this.treeViewNodes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "CheckList";
            this.Text = "checkListHeadline";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void radioButtonDelete_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires when a button loses its check, so each handler acts only
            // for the button that has just become checked.
            if ((actualElement != null) && (radioButtonDelete.Checked))
            {
                actualElement.Option = CheckElement.OptionState.Delete;
                textBoxUserValue.Text = "";
                textBoxUserValue.Enabled = false;
            }
        }

        private void radioButtonDefault_CheckedChanged(object sender, EventArgs e)
        {
            if ((actualElement != null) && (radioButtonDefault.Checked))
            {
                actualElement.Option = CheckElement.OptionState.Default;
                textBoxUserValue.Text = "";
                textBoxUserValue.Enabled = false;
            }
        }

        private void radioButtonUser_CheckedChanged(object sender, EventArgs e)
        {
            if ((actualElement != null) && (radioButtonUser.Checked))
            {
                actualElement.Option = CheckElement.OptionState.User;
                // Fills the box from the element's stored NewValue rather than keeping what the
                // box held.
                textBoxUserValue.Text = actualElement.NewValue;
                textBoxUserValue.Enabled = true;
            }
        }

        private void textBoxUserValue_TextChanged(object sender, EventArgs e)
        {
            // Guarded by the User button so that clearing the box in AfterSelect, done after that
            // button is unchecked, does not overwrite the element's NewValue.
            if ((actualElement != null) && (radioButtonUser.Checked))
            {
                actualElement.NewValue = textBoxUserValue.Text;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
