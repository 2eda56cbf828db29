/*
 * Supplies a list view of the portfolios held in PortfolioCache, where the item count, the
 * selected portfolio and the drawing of each row all read the cache by index. Summary chooses
 * between base-sized rows that show only name and total value, and 40-pixel rows that add a
 * scrolling ticker strip underneath.
 */
using System.Drawing;
using System.Windows.Forms;
using Money.Data;
using PEXShared.Miscellaneous;
using PEXShared.Handler_Support;

namespace Money.Handler_Support
{
//
//  portfolio list.  Holds metatable for list which holds elements
//    for item rendr.  handles selection too.
//

internal class PortfolioListHandler : BaseListHandler
{
	#region fields

    protected static PEXShared.util.logging.Logger logger = PEXShared.util.logging.LogManager.getLogManager().getLogger("Portfolio");
	public bool Summary = true;

	#endregion

	#region handler overrides

	public override object GetSelectedItem()
	{
        // _Index comes from the base handler, and any index outside the cache's range, including
        // -1, yields null.
        if (_Index >= 0 && _Index < PortfolioCache.Instance.PortfolioCount)
        {
            return PortfolioCache.Instance.GetPortfolio(_Index);
        }

        return null;
	}
	public override int GetNumItems()
	{
        return PortfolioCache.Instance.PortfolioCount;
	}
	public override int GetItemSize(int ndx)
	{
		// In summary mode the base row size applies; otherwise rows are 40 pixels, room for two
		// 20-pixel lines.
		int size = _ItemSize;
		if ( !Summary )
			size = 40;

		return size;
	}
	protected override void OnDrawItem(Graphics g,Rectangle rc,int ndx,int OrigNdx)
	{
		Portfolio holder = PortfolioCache.Instance.GetPortfolio(ndx);

		if ( holder == null )
			return;

		g.DrawLine(Constants.SeparatorLinePen,0,rc.Bottom-1,rc.Right,rc.Bottom-1);

		StringFormat format = new StringFormat();
			
		// The first 20 pixels hold the name on the left and the currency total on the right, with
		// 5 pixels trimmed from each side by Inflate.
		rc.Height = 20;

		rc.Inflate(-5,0);
		g.DrawString(holder.Name,Constants.FontBold,Constants.BlackBrush,rc,format);
		double value = holder.TotalValue;
		// A total of zero or less draws no value text, leaving only the name.
		if (  value > 0 )
		{
			format.Alignment = StringAlignment.Far;
			g.DrawString(value.ToString("C"),Constants.FontBold,Constants.BlackBrush,rc,format);
		}
		format.Dispose();

		if ( Summary == false )
		{
			rc.Y += 20;

			Image img = holder.GetTickerImage(g,20);
			if ( img != null )
			{
				//
				//  Draw an extra ticker to give it the appearance of looping
				//
				Utility.DrawImageTransparent(g,img,-holder.TickerXOffset,rc.Y,Color.Magenta);
				// Example: image 300 wide, offset 250, row 230 wide gives 480, which exceeds 300,
				// so a second copy starts at x=50, exactly where the first one ends.
				if ( holder.TickerXOffset+rc.Width  > img.Width )
					Utility.DrawImageTransparent(g,img,img.Width-holder.TickerXOffset,rc.Y,Color.Magenta);
			}
		}
	}
	#endregion
}

}
