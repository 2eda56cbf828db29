/*
 * Declares handler signatures for a news item changing or being selected, both passing
 * PortfolioNewsEventArgs.
 */
using System.Windows.Forms;
using PEXShared.Interfaces;
using PEXShared.util.logging;

namespace Money.UserControls
{
	public delegate void NewsItemChanged(object sender, PortfolioNewsEventArgs e);
	public delegate void NewsItemSelected(object sender, PortfolioNewsEventArgs e);
}
