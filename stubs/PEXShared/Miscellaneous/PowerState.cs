using System;
using Microsoft.Win32;

namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// Tells animated controls to stop while the machine suspends and to start again when it
	/// resumes. The events may be raised on a thread other than the UI thread.
	/// </summary>
	public static class PowerState
	{
		public delegate void AnimationState();

		public static event AnimationState StopAnimations;
		public static event AnimationState StartAnimations;

		static PowerState()
		{
			try
			{
				SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
			}
			catch (Exception)
			{
				// No power notifications on this platform: the animations simply keep running.
			}
		}

		private static void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
		{
			AnimationState handlers = null;
			if (e.Mode == PowerModes.Suspend)
			{
				handlers = StopAnimations;
			}
			else if (e.Mode == PowerModes.Resume)
			{
				handlers = StartAnimations;
			}

			if (handlers != null)
			{
				handlers();
			}
		}
	}
}
