/*
 * Hosts a wizard inside a group box. The constructor reads an XML document whose root must be
 * Wizard, builds a step from each child element whose name starts with Step, sorts the steps by
 * StepID and links them into a chain in both directions. It is also the shared data store: it
 * keeps object slots per step key and index, which controls read and write through GetData and
 * InsertData, and a set of step keys marked as performed. StartWizard clears that set, resets the
 * step counter and runs the first step; the events report when the wizard starts, ends or performs
 * a step.
 */
using System;
using System.Windows.Forms;
using Wizard.WizardElements;
using System.Xml;
using System.Collections.Generic;

namespace Wizard
{
    public class WizardBase : System.Windows.Forms.GroupBox
    {
        #region Events
        public event WizardEvent WizardStart;
        public event WizardEvent WizardEnd;
        public event WizardEvent StepPerformed;
        #endregion

        public delegate void WizardEvent(WizardBase wBase, WizardStep element);

        public delegate object ActionDelegate(object Source);

        public delegate void ButtonPerform();

        #region Variables

        private WizardStep o_Start;
        /// <summary>
        /// Step counter, set to 1 by StartWizard and moved through the ActualStep setter.
        /// </summary>
        private int i_ActualStep;

        private XmlDocument wizardXml;
        private XmlElement root;

        private ButtonPerform nextButtonDelegate;
        private ButtonPerform beforeButtonDelegate;

        /// <summary>
        /// Data slots keyed by step key; each list grows on demand so any non-negative index can be
        /// addressed.
        /// </summary>
        private Dictionary<string, List<WizardStepData>> stepDataList = new Dictionary<string, List<WizardStepData>>();

        /// <summary>
        /// Keys of steps marked as performed, without duplicates; controls check it to decide
        /// whether to reload saved destination data.
        /// </summary>
        private List<string> stepsPerformed = new List<string>();

        #endregion

        public WizardBase(XmlDocument document)
        {
            wizardXml = document;

            if (wizardXml != null)
                root = wizardXml.DocumentElement;

            if (root != null && root.Name.Equals("Wizard"))
                BuildWizard();
            else
                throw new WrongWizardXmlException("Wrong XML-File");
        }
        
        #region Properties

        public WizardStep StartElement
        {
            get { return o_Start; }
            set { o_Start = value; }
        }

        public int ActualStep
        {
            get
            {
                return i_ActualStep;
            }
            set
            {
                // Assignment adds the given value, so ActualStep = 1 moves forward one step and
                // ActualStep = -1 moves back one.
                i_ActualStep += value;
            }
        }

        public bool StepAlreadyPerfomed(string alreadyStepKey)
        {
            return stepsPerformed.Contains(alreadyStepKey);
        }

        public void AddStepPerformed(string NewStepKey)
        {
            if (!stepsPerformed.Contains(NewStepKey))
                stepsPerformed.Add(NewStepKey);
        }

        public ButtonPerform NextButtonAction
        {
            get { return nextButtonDelegate; }
            set { nextButtonDelegate = value; }
        }

        public ButtonPerform BeforeButtonAction
        {
            get { return beforeButtonDelegate; }
            set { beforeButtonDelegate = value; }
        }

        #endregion

        #region Data

        public void InsertData(Object data, string stepkey, int listindex)
        {
            if (!stepDataList.ContainsKey(stepkey))
            {
                stepDataList.Add(stepkey, new List<WizardStepData>());
            }

            // Pads the list with empty entries up to the index; e.g. an empty list and index 2 get
            // three entries, and only the last is set. A negative index adds nothing, and the
            // indexer then throws.
            while (listindex > stepDataList[stepkey].Count - 1)
            {
                stepDataList[stepkey].Add(new WizardStepData());
            }

            stepDataList[stepkey][listindex].DataObject = data;
        }

        public WizardStepData GetData(string stepkey, int index)
        {
            // Missing slots are created empty, so for a non-negative index callers always get an
            // entry whose DataObject they can assign.
            if (!stepDataList.ContainsKey(stepkey) || index >= stepDataList[stepkey].Count)
            {
                InsertData(null, stepkey, index);
            }

            return stepDataList[stepkey][index];
        }

        #endregion

        #region Wizard-Handling

        public void StartWizard()
        {
            // Without a start step nothing happens and no event fires.
            if (StartElement == null) return;

            // WizardStart fires before the performed set is cleared.
            if (WizardStart != null)
                WizardStart(this, StartElement);

            stepsPerformed.Clear();

            i_ActualStep = 1;
            StartElement.PerformStep(this);
        }

        public void EndWizard(WizardStep element)
        {
            if (WizardEnd != null)
                WizardEnd(this, element);

        }

        public void performStep(WizardStep element)
        {
            if (StepPerformed != null)
                StepPerformed(this, element);

        }

        #endregion
        
        #region Wizard-Chain

        private void BuildWizard()
        {
            List<WizardStep> wizardList = new List<WizardStep>();

            foreach (XmlNode node in root.ChildNodes)
                if ((node.NodeType == XmlNodeType.Element) && node.Name.StartsWith("Step"))
                    wizardList.Add(BuildStep(node));

            //Comparer
            Comparison<WizardStep> wsComparer = new Comparison<WizardStep>(wizardStepCompare);

            wizardList.Sort(wsComparer);
            if (wizardList.Count == 0)
                throw new WrongWizardXmlException("Wrong XML-File: no step");
            StartElement = buildChainFromList(wizardList);
        }

        /// <summary>
        /// Orders steps by ascending StepID; steps with equal IDs compare as 0, and List.Sort is
        /// not stable, so their relative order is not fixed.
        /// </summary>
        private int wizardStepCompare(WizardStep step1, WizardStep step2)
        {
            if (step1.StepID > step2.StepID)
                return 1;
            else if (step1.StepID < step2.StepID)
                return -1;
            return 0;
        }

        private WizardStep BuildStep(XmlNode stepNode)
        {
            WizardStep returnStep = null;
            try
            {
                // A missing Type attribute throws here, and an unknown type leaves returnStep null
                // so the Headline assignment throws; both cases end as a WrongWizardXmlException
                // naming the node.
                switch (stepNode.Attributes["Type"].InnerText)
                {
                    case ("MultiControl"):
                        returnStep = new MultiControlStep(stepNode, this);
                        break;
                    case ("DataGridView"):
                        returnStep = new DataGridViewStep(stepNode, this);
                        break;
                    case ("Summary"):
                        returnStep = new SummaryStep(stepNode, this);
                        break;
                    default:
                        break;
                }
                returnStep.Headline = stepNode.Attributes["Headline"] != null ? stepNode.Attributes["Headline"].InnerText : "";
            }
            catch (Exception e)
            {
                // The underlying message goes only to the console; the thrown exception carries
                // just the node name.
                Console.WriteLine(e.Message);
                throw new WrongWizardXmlException("Error in XML-File, Node: " + stepNode.Name);
            }
            return returnStep;
        }

        /// <summary>
        /// Links each step to its neighbours, so the first step has no Before and the last has no
        /// Next. An empty list would make wizardList[0] throw, which BuildWizard prevents by
        /// checking the count first.
        /// </summary>
        public WizardStep buildChainFromList(List<WizardStep> wizardList)
        {
            for (int i = 0; i < wizardList.Count; i++)
            {
                if (i > 0)
                    wizardList[i].Before = wizardList[i - 1];
                if (i < wizardList.Count - 1)
                    wizardList[i].Next = wizardList[i + 1];
            }
            return wizardList[0];
        }

        #endregion      
    }
}
