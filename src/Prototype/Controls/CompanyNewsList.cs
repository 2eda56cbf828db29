/*
 * Declares the handler signature for a request to show company news for an item.
 */
using System.Windows.Forms;
using PEXShared.util.logging;

namespace Money.Prototype.Controls
{
public delegate void CompanyNewsRequested(object sender, object item);
}
