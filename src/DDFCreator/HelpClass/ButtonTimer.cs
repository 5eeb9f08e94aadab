using System;
using System.Windows.Forms;

namespace DDFCreator.HelpClass
{
	/// <summary>
	/// Wrapper class for Button Fcns.
	/// </summary>
	class ButtonTimer
	{
		/// <summary>
		/// the button to wait for.
		/// </summary>
		private Button o_Button = null;

		/// <summary>
		/// safetly store text.
		/// </summary>
		private string s_Save = "";

		/// <summary>
		/// the time used for timescale.
		/// </summary>
		private Timer o_Timer = new Timer();

		/// <summary>
		/// original count of ticks.
		/// </summary>
		private int i_Count = 0;
		/// <summary>
		/// runtime savely use int.
		/// </summary>
		private int i_TmpCount = 0;


		/// <summary>
		/// Constructor, called with a button and a count.
		/// </summary>
		/// <param name="button">the button to wait for</param>
		/// <param name="count">the ticks to wait for</param>
		public ButtonTimer(Button button, int count)
		{
			o_Button = button;
			i_Count = count;

			//wait for a second between ticks
			o_Timer.Interval = 1000;
			o_Timer.Enabled = false;
			o_Timer.Tick += new System.EventHandler(o_Timer_Tick);
		}

		/// <summary>
		/// savely go down the timer and finally call the button if time is over.
		/// </summary>
		/// <param name="sender">the object who throw the tick</param>
		/// <param name="e">the arguments of the tick</param>
		private void o_Timer_Tick(object sender, System.EventArgs e)
		{
			// remove one second from the counter.
			i_TmpCount--;

			// if timer is not over new text.
			if (i_TmpCount > 0)
				o_Button.Text = s_Save + " [" + i_TmpCount + "]";
			else
			{

				// else stop and call button.
				Stop();
				o_Button.PerformClick();
			}
		}


		/// <summary>
		/// start the timer.
		/// </summary>
		public void Start()
		{
			s_Save = o_Button.Text;
			i_TmpCount = i_Count;

			o_Button.Text = s_Save + " [" + i_TmpCount + "]";

			o_Timer.Enabled = true;
		}

		/// <summary>
		/// stop timer if it is running.
		/// </summary>
		public void Stop()
		{
			if (o_Timer.Enabled)
			{
				o_Timer.Enabled = false;
				o_Button.Text = s_Save;
			}
		}

	}
}
