using System.Windows.Forms;

namespace PEXShared.Interfaces
{
	/// <summary>
	/// Keyboard focus protocol of the rendered controls: the form moves focus between controls
	/// and hands each key to the control that holds it. A Move method answers false when the
	/// control cannot move any further, so the form takes focus on to the next control.
	/// </summary>
	public interface ISupportTabbing
	{
		bool MoveUp();
		bool MoveDown();
		bool MoveLeft(bool bRocker);
		bool MoveRight(bool bRocker);
		bool Action();
		bool HandleKey(KeyEventArgs args);
		bool SetFocus();
		bool LoseFocus();
	}
}
