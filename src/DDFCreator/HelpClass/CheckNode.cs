/*
 * Describes one problem found on an XML node and applies its repair. The node's CheckState picks
 * deletion, moving under another node, or repairing its inner text and attributes; each attribute
 * is wrapped in a CheckAttribute that points back here. ApplyChanges makes the node-level change
 * first and then lets each attribute apply its own, and getCommentString builds a translated
 * summary followed by the node's XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DDFCreator.Utils;

namespace DDFCreator.HelpClass
{
	public class CheckNode : CheckElement
	{
		private XmlNode checkNode;
		private List<CheckAttribute> checkAttributes;
        /// <summary>
        /// Text children collected through InnerTextNode; these are the ones replaced when the
        /// inner text changes.
        /// </summary>
        public List<XmlText> textNodeList = new List<XmlText>();

        public String newInnerText = "";

		public enum CheckState {Success = 10, Repairable = 20, Delete = 30, Move = 40, NodeError = 100 }

		public CheckState state = CheckState.Success;
		public string moveTo = "";
        public bool innerTextChange = false;
        
		

		public CheckNode(XmlNode node){
			checkNode = node;
			checkAttributes = new List<CheckAttribute>();
		}

		public XmlNode Node{
			get {return checkNode;}
		}

        public XmlText InnerTextNode
        {
            set { textNodeList.Add(value);}
        }


		/// <summary>
		/// A node offers no attribute options: the three flags always read false and their setters
		/// are ignored.
		/// </summary>
		public override bool optionUser
		{
			get{ return false; }
			set { return; }
		}

		public override bool optionDefault
		{
			get { return false; }
			set { return; }
		}

		public override bool optionDelete
		{
			get { return false; }
			set { return; }
		}

		public void addAttribute(XmlAttribute att, CheckAttribute.AttributeState attState){
			checkAttributes.Add(new CheckAttribute(att, attState, this));
		}

		public void addAttribute(XmlAttribute att, CheckAttribute.AttributeState attState, string Defaultvalue)
		{
			CheckAttribute atributeContainer = new CheckAttribute(att, attState, this);
			atributeContainer.DefaultValue = Defaultvalue;
			checkAttributes.Add(atributeContainer);
		}

		public List<CheckAttribute> getAttributes()
		{
			return checkAttributes;
		}

		public void ApplyChanges(XMLUtil ddf)
		{
			// A deleted node returns here, so its attributes are never processed.
			if (ApplyChange && state.Equals(CheckState.Delete))
			{
				XmlNode Parent = Node.ParentNode;
				Parent.RemoveChild(Node);
			}
			else
			{
				if (ApplyChange && state.Equals(CheckState.Move))
				{
					// When ddf.getNode finds nothing for moveTo, the node goes back to its old
					// parent, now as the last child.
					XmlNode Parent = Node.ParentNode;
					Parent.RemoveChild(Node);
					XmlNode newParent = ddf.getNode(moveTo);
					if (newParent != null)
						newParent.AppendChild(Node);
					else
						Parent.AppendChild(Node);
				}
				if (ApplyChange && innerTextChange)
				{
					// Wenn kein Innertext vorhanden war.
					if (textNodeList.Count == 0)
					{
						// With no recorded text nodes, setting InnerText replaces all children of
						// the node.
						Node.InnerText = newInnerText;
					}
					// suche nach allen Textelementen und ersetze sie durch den neuen Innertext.
					else
					{
						// Only recorded text nodes are removed, so other children stay; an empty
						// newInnerText leaves the node with no text.
						foreach (XmlText txtElement in textNodeList)
						{
							Node.RemoveChild(txtElement);

						}
						textNodeList.Clear();
						if (!newInnerText.Equals(""))
							Node.AppendChild(Node.OwnerDocument.CreateTextNode(newInnerText));
					}

				}
				// Each attribute still checks its own ApplyChange, which is independent of this
				// node's flag.
				foreach (CheckAttribute att in checkAttributes)
				{
					att.ApplyChanges();
				}
			}
		}

        /// <summary>
        /// Fcn to build a readable String for the comment of a Node.
        /// </summary>
        /// <param name="language">class to compute the language</param>
        /// <returns>a readable String</returns>
        public override string getCommentString(MultiLanguageHelper language)
		{
			string output = language.GetTranslation(this.translateState()) + "\n";
			// only add reason if it is relevant.
			if (!state.Equals(CheckState.Delete))
			{
				// For Repairable, translateStateRepairable has already named one problem in the
				// header. With both attribute errors and an inner text change, the header reports
				// the attributes and the next check adds the inner text message. A lone inner text
				// change is not repeated.
				if (!state.Equals(CheckState.Repairable) && checkAttributes.Count > 0)
				{
					output += "\n" + language.GetTranslation("checkSomeAttributesHaveErrors") + "\n";
                }
                if ((!state.Equals(CheckState.Repairable)|| checkAttributes.Count > 0) && innerTextChange)
                {
                    output += "\n" + language.GetTranslation("checkInnerTextWrong") + "\n";
                }
			}
            output += "\n\n" + this.Node.OuterXml;
			return output;
		}
		/// <summary>
		/// Switch the current state a meaningfull String
		/// </summary>
		/// <returns>a difference between the AttributeStates</returns>
		private string translateState()
		{
			// Only Delete, Move and Repairable have keys; Success and NodeError fall back to the
			// fixed text.
			switch (state)
			{
				case CheckState.Delete : return "checkNodeDelete";
				case CheckState.Move: return "checkNodeMove";
				case CheckState.Repairable : return translateStateRepairable();

			}
			return "Programm Error, this Case should not happen. Please contact Support";
		}

		private string translateStateRepairable()
		{
			if ( checkAttributes.Count > 0)
			{
				return "checkSomeAttributesHaveErrors";
            }
            else if (innerTextChange)
            {
                return "checkInnerTextWrong";
            }
            return "Programm Error, this Case should not happen. Please contact Support";
		}
	}
}
