/*
 * Shared base for CheckNode and CheckAttribute. It holds the repair choice, the new and default
 * values and the ApplyChange flag as plain properties, and leaves the three option flags and the
 * comment text to the subclasses.
 */
using DDFCreator.Utils;

namespace DDFCreator.HelpClass
{
	public abstract class CheckElement
	{
		public enum OptionState {Delete = 100, Default = 200, User = 300}

		private OptionState option;
		private string new_value;
		private string default_value;

		private bool applyChange = false;

		public abstract bool optionDelete { get; set; }
		public abstract bool optionDefault { get; set; }
		public abstract bool optionUser { get; set; }

		public bool ApplyChange{
			get { return applyChange; }
			set { applyChange = value; }
		}

		public OptionState Option{
			get {return option;}
			set{option = value;}
		}

		public string NewValue{
			get{ return new_value; }
			set{ new_value = value;}
		}

		public string DefaultValue{
			get { return default_value; }
			set { default_value = value; }
		}

		public abstract string getCommentString(MultiLanguageHelper language);

	}
}
