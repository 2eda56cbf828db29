using System;
using System.Windows.Forms;

namespace Money
{
	/// <summary>
	/// Start of the program. The suite's shell would open the channel form; there is no shell
	/// here, so Main does that part and nothing more.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main()
		{
			Application.Run(new Money.Forms.MainForm());
		}
	}
}
