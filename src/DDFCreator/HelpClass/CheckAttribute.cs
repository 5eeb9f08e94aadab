/*
 * Describes one problem found on an XML attribute and applies the chosen repair. Each instance
 * holds the attribute, its parent CheckNode and an AttributeState. The state's low bits decide
 * which repair options are offered, and the option setters override those bits. ApplyChanges
 * deletes the attribute, writes a default or user value, or removes it when no option is
 * available. Defaults come from a static per-tag dictionary built on the first constructor call,
 * and getCommentString turns the state into a translated message followed by the attribute's XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DDFCreator.Utils;

namespace DDFCreator.HelpClass
{
	public class CheckAttribute : CheckElement
	{
		private bool forceOptionDelete = false;
		private bool forceOptionDefault = false;
		private bool forceOptionUser = false;
		private bool forceOptionDeleteValue = false;
		private bool forceOptionDefaultValue = false;
		private bool forceOptionUserValue = false;
        /// <summary>
        /// Maps an element name to its attribute names and default values; filled once by
        /// buildDictionary and shared by all instances.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> defaultDict;

		/// <summary>
		/// Bit 0 of a value offers the user option, bit 1 the default option and bit 2 the delete
		/// option: Empty = 13 (binary 1101) offers user and delete, Wrong = 12 (1100) only delete,
		/// NonExisting = 19 (10011) user and default.
		/// </summary>
		public enum AttributeState {
			Empty = 13,
			Wrong = 12,
			IntegerRequested = 11,
			IntegerWrong = 27,
			NonExisting = 19,
			NameDouble = 59,
			ProcedureNotFound = 61,
			ChannelWrong = 35,
			Error = 100
		};


		public AttributeState state;
		private XmlAttribute checkAttribute;
		private CheckNode parent;

		public CheckAttribute(XmlAttribute attribute, AttributeState newState, CheckNode parentNode){
			checkAttribute = attribute;
			state = newState;
			this.parent = parentNode;

            // if a value in the defaultDictionary is requestet first build it.
            if (CheckAttribute.defaultDict == null)
                buildDictionary();
		}

        /// <summary>
        /// All Elements, wich can have a default value are set in a dictionary with a default value.
        /// </summary>
        public static void buildDictionary()
        {
            CheckAttribute.defaultDict = new Dictionary<string, Dictionary<string, string>>();
            // defaultTags and defaultValues are paired by index, so a tag added here needs its
            // array added at the same position below; each array alternates attribute name and
            // value.
            string[] defaultTags = { "device", "function", "form", "deviceimage",
                                     "devicename", "deviceadress", "position", "label", "dropdown",
                                     "item", "slider", "option", "onoff", "command", "colorpicker" };

            string[] device = new string[] { "image", "Light.gif" };
            string[] function = new string[] { "fade", "yes", "channel", "0", "minvalue", "0", "maxvalue", "255" };
            string[] form = new string[] { "width", "200", "height", "300" };
            string[] deviceimage = new string[] { "top", "0", "left", "0", "width", "32", "height", "32" };
            string[] devicename = new string[] { "top", "0", "left", "40", "height", "17", "width", "100" };
            string[] deviceaddress = new string[] { "top", "16", "left", "40", "height", "17", "width", "100" };
            string[] position = new string[] { "width", "180", "height", "180" };
            string[] label = new string[] { "caption", "Label" };
            string[] dropdown = new string[] { "width", "180" };
            string[] item = new string[] { "caption", "Item", "value", "0" };
            string[] slider = new string[] { "tickfreq", "32", "smallchange", "1", "largechange", "10",
                                             "startvalue", "0", "endvalue", "255", "width", "180", "height", "40",
                                             "default", "0" };
            string[] option = new string[] { "caption", "Option", "value", "0", "default", "0" };
            string[] onoff = new string[] { "caption", "OnOff", "width", "50", "height", "17", "onvalue", "255",
                                            "offvalue", "0" };
            string[] command = new string[] { "caption", "Command", "width", "50", "height", "17" };
            string[] colorpicker = new string[] { "mode", "rgb", "layout", "1", "height", "100", "width", "120" };

            List<string[]> defaultValues = new List<string[]>();
            defaultValues.Add(device);
            defaultValues.Add(function);
            defaultValues.Add(form);
            defaultValues.Add(deviceimage);
            defaultValues.Add(devicename);
            defaultValues.Add(deviceaddress);
            defaultValues.Add(position);
            defaultValues.Add(label);
            defaultValues.Add(dropdown);
            defaultValues.Add(item);
            defaultValues.Add(slider);
            defaultValues.Add(option);
            defaultValues.Add(onoff);
            defaultValues.Add(command);
            defaultValues.Add(colorpicker);

            for (int i = 0; i < defaultTags.Length; i++)
            {

                Dictionary<string, string> attributes = new Dictionary<string, string>();
                string[] customAttribute = defaultValues[i];
                // Stepping by two reads name and value pairs, so form's array yields width = 200
                // and height = 300; each array must have even length, and a repeated name or tag
                // makes Add throw.
                for (int j = 0; j < customAttribute.Length; j += 2)
                {
                    attributes.Add(customAttribute[j], customAttribute[j + 1]);
                }
                CheckAttribute.defaultDict.Add(defaultTags[i], attributes);
            }
        } 

		public System.Xml.XmlAttribute Attribute{
			get{return checkAttribute;}
			}


		public override bool optionUser
		{
			get
			{
                // Once the setter has run, the forced value wins over the state bits.
                if (forceOptionUser)
                {
                    return forceOptionUserValue;
                }
                else
                {
                    return (this.state & (AttributeState)(1 << 0)) == (AttributeState)(1 << 0);
                }
			}
			set
			{
				forceOptionUser = true;
				forceOptionUserValue = value;
			}
		}

		public override bool optionDefault
		{
			get
			{
                if (forceOptionDefault)
                {
                    return forceOptionDefaultValue;
                }
                else
                {
                    // Besides bit 1 of the state, the default option needs an entry for this
                    // attribute name under the parent node's name; IntegerRequested (1011) on a
                    // slider's width gives true, and an attribute with no entry gives false.
                    if ((this.state & (AttributeState)(1 << 1)) == (AttributeState)(1 << 1)
                        && defaultDict.ContainsKey(Parent.Node.Name))
                        return defaultDict[Parent.Node.Name].ContainsKey(Attribute.Name);
                    else
                        return false;
                }
			}
			set
			{
				forceOptionDefault = true;
				forceOptionDefaultValue = value;
			}
		}

		public override bool optionDelete
		{
			get
			{
                if (forceOptionDelete)
                {
                    return forceOptionDeleteValue;
                }
                else
                {
                    return (this.state & (AttributeState)(1 << 2)) == (AttributeState)(1 << 2);
                }
			}
			set
			{
				forceOptionDelete = true;
				forceOptionDeleteValue = value;
			}
		}

		public CheckNode Parent{
			get { return parent; }
		}

		

		public void ApplyChanges()
		{
			if (ApplyChange)
			{
				// Option starts as 0, which is none of the OptionState members, so an attribute
				// whose Option was never set lands in the default branch.
				switch (Option)
				{
					case OptionState.Delete:
						Parent.Node.Attributes.Remove(Attribute);
						break;
					case OptionState.Default:
						Attribute.InnerText = this.getDefault();
						break;
					case OptionState.User:
						Attribute.InnerText = NewValue;
						break;
					default:
						// With no option available at all, the attribute is removed from its
						// parent node; with any option available it is left unchanged.
						if (optionDefault == false
						    && optionDelete == false
						    && optionUser == false)
						{

							Parent.Node.Attributes.Remove(Attribute);
						}
						break;
				}
				// For NonExisting the attribute is appended to the parent node only after its
				// value was set above, so it arrives carrying that value.
				if (state == AttributeState.NonExisting)
				{
					Parent.Node.Attributes.Append(Attribute);
				}
			}
		}


        /// <summary>
        /// Get the Default value for a attribute state.
        /// </summary>
        /// <returns>a Default Value</returns>
		private string getDefault(){
			// The four state cases look up defaultDict by parent node name and attribute name and
			// need both keys present. NameDouble appends "1", so a duplicate name "dimmer" becomes
			// "dimmer1". ChannelWrong uses the DefaultValue passed to CheckNode.addAttribute, and
			// any other state yields an empty string.
			switch(state){
				case AttributeState.Empty:
				case AttributeState.NonExisting:
				case AttributeState.IntegerRequested:
				case AttributeState.IntegerWrong:
                    return CheckAttribute.defaultDict[Parent.Node.Name][Attribute.Name];

                case AttributeState.NameDouble:
                    return Attribute.InnerText + "1";

                case AttributeState.ChannelWrong:
                    return DefaultValue;

				case AttributeState.Wrong:
					break;
			}
			return "";

		}

        /// <summary>
        /// Fcn to build a readable String for the comment of a Node.
        /// </summary>
        /// <param name="language">class to compute the language</param>
        /// <returns>a readable String</returns>
		public override string getCommentString(MultiLanguageHelper language)
		{
			// The message key comes from translateState and is followed by a blank line and the
			// attribute's markup in the form name="value".
			string output = language.GetTranslation(this.translateState()) + "\n";
            
            output += "\n\n" + this.Attribute.OuterXml;
            
            return output;

		}

		/// <summary>
		/// Switch the current state a meaningfull String
		/// </summary>
		/// <returns>a difference between the AttributeStates</returns>
		private string translateState()
		{
			// Error has no case and falls through to the fixed fallback text, which
			// getCommentString then passes to GetTranslation like a key.
			switch (state)
			{
				case AttributeState.Empty : return "checkAttributeEmpty";
				case AttributeState.Wrong : return "checkAttributeWrong";
				case AttributeState.IntegerRequested : return "checkAttributeIntegerRequested";
				case AttributeState.IntegerWrong : return "checkAttributeIntegerWrong"; 
                case AttributeState.NonExisting : return "checkAttributeNonExisting";
                case AttributeState.ProcedureNotFound: return "checkProcedureNotFound";
                case AttributeState.NameDouble: return "checkNameDouble";
                case AttributeState.ChannelWrong: return "checkChannelWrong";
            }
			return "Programm Error, this Case should not happen. Please contact Support";
		}
	}
}
