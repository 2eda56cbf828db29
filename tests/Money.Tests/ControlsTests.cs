/*
 * Checks, in a shown form, that the stock list handler paints each saved symbol with its quote and
 * colours a rise green and a fall red, and that the settings dialog toggles options by key and
 * stores them only on Save. Each test first resets state with TestEnv.Fresh. The dialog tests
 * register a callback with TestEnv.Answer that receives the MoneySettingsForm, drives it, reads
 * the checkbox handler's four states and clicks a menu item, then compare those states with
 * MoneySettings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Money.Forms;
using Money.Handler_Support;
using PEXShared.Controls;
using PEXShared.Data;
using PEXShared.Handler_Support;
using Xunit;

namespace Money.Tests
{
	/// <summary>
	/// The shared list control with the program's handlers: the stock list and the settings dialog.
	/// </summary>
	public class ControlsTests
	{
		/// <summary>
		/// Counts the pixels in columns 0..width-1 of rows top..top+height-1 that satisfy match.
		/// </summary>
		private static int Pixels(Bitmap bmp, int top, int height, int width, Func<Color, bool> match)
		{
			int n = 0;
			for (int y = top; y < top + height; y++)
				for (int x = 0; x < width; x++)
					if (match(bmp.GetPixel(x, y)))
						n++;
			return n;
		}

		[Fact]
		public void StockListDrawsSavedSymbols()
		{
			TestEnv.Fresh();
			List<StockItem> items = MoneySettings.Instance.Items;
			items.Clear();
			items.Add(new StockItem("AAPL") { Trade = 120.5, Change = 1.8, PercentChange = 1.5 });
			items.Add(new StockItem("X:IBM") { Trade = 105, Change = -0.5, PercentChange = -0.4 });
			items.Add(new StockItem("ZZZZ") { IsValidSymbol = false });
			using (Form host = new Form())
			{
				RenderedListControl list = new RenderedListControl();
				list.Dock = DockStyle.Fill;
				host.ClientSize = new Size(400, 200);
				host.Controls.Add(list);
				list.SupportRenderedListHandler = new StockListHandler(list);
				host.Show();
				int row = list.SupportRenderedListHandler.GetItemSize(0);
				Bitmap bmp = new Bitmap(list.Width, list.Height);
				list.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));

				// Dark pixels: black (0+0+0) counts, white (765) does not.
				Func<Color, bool> ink = c => c.R + c.G + c.B < 400;
				// Each row: the symbol on the left, the quote or "invalid" on the right; none below.
				for (int n = 0; n < 3; n++)
				{
					// The first 80 columns must hold the symbol; the full width must hold more ink
					// than those columns, so something is drawn to the right.
					Assert.True(Pixels(bmp, n * row, row - 1, 80, ink) > 0, "symbol " + n);
					Assert.True(Pixels(bmp, n * row, row - 1, bmp.Width, ink) > Pixels(bmp, n * row, row - 1, 80, ink), "quote " + n);
				}
				// A fourth row below the three items must stay blank.
				Assert.Equal(0, Pixels(bmp, 3 * row, row, bmp.Width, ink));
				Assert.True(Pixels(bmp, 0, row, bmp.Width, c => c.G > 80 && c.R < 60 && c.B < 60) > 0, "rise in green");
				Assert.True(Pixels(bmp, row, row, bmp.Width, c => c.R > 200 && c.G < 80 && c.B < 80) > 0, "fall in red");
			}
		}

		private static bool[] ShowSettings(Action<MoneySettingsForm> drive, string button)
		{
			bool[] seen = null;
			Exception failure = null;
			// An exception in the callback is kept and Abort returned, so it can be rethrown with
			// its cause after ShowDialog.
			TestEnv.Answer(f =>
			{
				try
				{
					drive((MoneySettingsForm) f);
					CheckBoxControlHandler h = (CheckBoxControlHandler) TestEnv.Get(f, "handler");
					// Read before the click, so seen shows the dialog's states whichever button is
					// pressed.
					seen = new[] { h.IsChecked(0), h.IsChecked(1), h.IsChecked(2), h.IsChecked(3) };
					((MenuItem) TestEnv.Get(f, button)).PerformClick();
					return f.DialogResult;
				}
				catch (Exception e)
				{
					failure = e;
					return DialogResult.Abort;
				}
			});
			using (MoneySettingsForm form = new MoneySettingsForm())
				form.ShowDialog();
			if (failure != null)
				throw new Exception("in the dialog", failure);
			return seen;
		}

		private static void Key(Form f, Keys key)
		{
			TestEnv.Call(f, "MoneySettingsForm_KeyDown", f, new KeyEventArgs(key));
		}

		private static bool[] Stored()
		{
			MoneySettings s = MoneySettings.Instance;
			return new[] { s.MarketNews, s.BusinessNews, s.BurnsNews, s.AutoUpdatePortfolio };
		}

		[Fact]
		public void SettingsToggleAndSaveStores()
		{
			TestEnv.Fresh();
			MoneySettings.Instance.BurnsNews = false;
			bool[] seen = ShowSettings(f =>
			{
				// Return toggles MarketNews to false, two Downs move to BurnsNews (false from
				// 1115), Return turns it true: {false, true, true, true}.
				Key(f, Keys.Return);
				Key(f, Keys.Down);
				Key(f, Keys.Down);
				Key(f, Keys.Return);
			}, "menuItemSave");

			bool[] expected = { false, true, true, true };
			Assert.Equal(expected, seen);
			Assert.Equal(expected, Stored());
		}

		[Fact]
		public void SettingsCancelChangesNothing()
		{
			TestEnv.Fresh();
			bool[] seen = ShowSettings(f => Key(f, Keys.Return), "menuItemCancel");
			// The toggle shows in the dialog, but Cancel leaves all four stored values true.
			Assert.False(seen[0]);
			Assert.Equal(new[] { true, true, true, true }, Stored());
		}
	}
}
