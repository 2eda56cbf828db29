/*
 * Declares the handler signature for notice that a news item was selected.
 */
using System.Windows.Forms;
using PEXShared.util.logging;

namespace Money.Prototype.Controls
{
public delegate void NewsItemSelected(object sender, object item);
}
