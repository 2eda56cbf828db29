/*
 * Lets a control ask its data source for one field's value as text, chosen by FID.
 */
using System.Windows.Forms;
using PEXShared.Miscellaneous;
using PEXShared.Data;

namespace Money.UserControls
{
	public interface IProvideFieldData
	{
		string GetField(Money.Data.FID fid);
	}
}
