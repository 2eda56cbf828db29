using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using PEXShared;
using PEXShared.Data;
using Money;
using Money.Data;

namespace Money.Data
{
    /// <summary>
    /// Static entry point for the module's localized text. Each property returns the entry stored
    /// under a fixed resource key in the "Money" project, in the language chosen when the text was
    /// first loaded.
    /// </summary>
    public class Strings : PEXShared.Data.BaseStrings
    {
        #region Singleton
        private static Strings _Instance;
        /// <summary>
        /// The instance is created on first use of any property, and the text is loaded only at
        /// that moment. _Instance is never reset here, so a later change to
        /// ExpressSettings.Language does not alter the returned text while the process runs.
        /// </summary>
        private static Strings Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new Strings();
                return _Instance;
            }
        }
        /// <summary>
        /// Private so that only Instance can create the single copy.
        /// </summary>
        private Strings()
        {
            // This is assigned before LoadResources runs, so anything the load reads from
            // resourceProject already holds "Money".
            resourceProject = "Money";
            LoadResources(ExpressSettings.Language);
        }
        #endregion

        /// <summary>
        /// Each property goes through Instance and looks up its key on every read. The key string
        /// is the only link to the stored text, so changing a key breaks that lookup. The keys are
        /// not contiguous, so renumbering them to close the gaps would point properties at the
        /// wrong entries.
        /// </summary>
        public static String PortfolioTracking { get { return Instance.GetString("S1"); } } //Portfolio Tracking
        public static String MarketNews { get { return Instance.GetString("S2"); } } //Market News
        public static String BusinessFinancialNews { get { return Instance.GetString("S3"); } } //Business & Financial News
        public static String ScottBurnsColumns { get { return Instance.GetString("S4"); } }
        public static String UpdateToSeeMajorIndices { get { return Instance.GetString("S5"); } } // 'Update' to see major indices
        public static String TwentyMinDelay { get { return Instance.GetString("S6"); } } // All stock quotes provided by 'Zacks' are delayed 20 minutes.
        public static String EditSymbol { get { return Instance.GetString("S7"); } } // Edit Symbol
        public static String NewSymbol { get { return Instance.GetString("S8"); } } // New Symbol
        public static String Symbol { get { return Instance.GetString("S9"); } } // Symbol
        public static String SymbolCannotBeEmpty { get { return Instance.GetString("S10"); } } // Symbol cannot be empty.
        public static String SymbolAlreadySelected { get { return Instance.GetString("S11"); } } // Symbol already selected
        public static String StocksSettings { get { return Instance.GetString("S12"); } } // &Settings…
        public static String AutoUpdatePortfolioTracking { get { return Instance.GetString("S13"); } } // Automatically update Portfolio Tracking
        public static String ExpressStocks { get { return Instance.GetString("S15"); } } // EXPRESS Stocks
        /// <summary>
        /// The stored text is used as a format pattern. Callers must pass as many arguments as it
        /// has placeholders.
        /// </summary>
        public static String UpdateNowFormat { get { return Instance.GetString("S16"); } } // Last update: {0}. 'Update Now' to download latest.
        public static String ExpressPortfolio { get { return Instance.GetString("S18"); } } // EXPRESS Portfolio
        public static String AddAnother { get { return Instance.GetString("S19"); } } // &Add another
        public static String Hot { get { return Instance.GetString("S20"); } } // Hot
        public static String News { get { return Instance.GetString("S21"); } } // News
        public static String BusinessNews { get { return Instance.GetString("S22"); } } // Business
        public static String ScottBurnsNews { get { return Instance.GetString("S23"); } }
        public static String CompanyNews { get { return Instance.GetString("S24"); } } // Selected quotes
        public static String Confirm { get { return Instance.GetString("S25"); } } // Confirm
        /// <summary>
        /// The stored text is used as a format pattern, so the placeholder count in every language
        /// must match what callers supply.
        /// </summary>
        public static String RemoveFormat { get { return Instance.GetString("S26"); } } // Are you sure you want to remove '{0}'?
        public static String NoStoriesExist { get { return Instance.GetString("S27"); } } // No Stories Exist!
        public static String NoRecentNews { get { return Instance.GetString("S28"); } } // No recent news available for any news category.
        public static String HotStocksNotDownloaded { get { return Instance.GetString("S29"); } } // Hot stocks not downloaded
        public static String HotStocks { get { return Instance.GetString("S30"); } } // Hot stocks
        public static String UpdateToGetLastest { get { return Instance.GetString("S31"); } } // Use 'Update Now' to get latest hot stocks
        public static String UpdateFormat { get { return Instance.GetString("S32"); } } // Last update: {0}
        public static String DeleteSymbol { get { return Instance.GetString("S33"); } } // Delete Symbol
        public static String AddSymbol { get { return Instance.GetString("S34"); } } // Add Symbol
        public static String SelectedQuotes { get { return Instance.GetString("S35"); } } // Selected quotes
        public static String Transactions { get { return Instance.GetString("S36"); } } // Transactions
        public static String Type { get { return Instance.GetString("S37"); } } // Type
        public static String Security { get { return Instance.GetString("S38"); } } // Security
        public static String Cash { get { return Instance.GetString("S39"); } } // Cash
        public static String Buy { get { return Instance.GetString("S40"); } } // Buy
        public static String Sell { get { return Instance.GetString("S41"); } } // Sell
        public static String SharesIn { get { return Instance.GetString("S42"); } } // Shares In
        public static String SharesOut { get { return Instance.GetString("S43"); } } // Shares Out
        public static String SellShort { get { return Instance.GetString("S44"); } } // Sell Short
        public static String BuyToCover { get { return Instance.GetString("S45"); } } // Buy To Cover
        public static String Shares { get { return Instance.GetString("S46"); } } // Shares
        public static String PricePerShare { get { return Instance.GetString("S47"); } } // Price/Share
        public static String Commission { get { return Instance.GetString("S48"); } } // Commission
        public static String CashIn { get { return Instance.GetString("S49"); } } // Cash In
        public static String CashOut { get { return Instance.GetString("S50"); } } // Cash Out
        public static String InterestIncome { get { return Instance.GetString("S51"); } } // Interest Income
        public static String MarginInterest { get { return Instance.GetString("S52"); } } // Margin Interest
        public static String Amount { get { return Instance.GetString("S53"); } } // Amount
        public static String Ask { get { return Instance.GetString("S54"); } } // Ask
        public static String Bid { get { return Instance.GetString("S55"); } } // Bid
        public static String Volume { get { return Instance.GetString("S56"); } } // Volume
        public static String WeekRange { get { return Instance.GetString("S57"); } } // Week Range
        public static String DaysRange { get { return Instance.GetString("S58"); } } // Day's Range
        public static String OpenPrice { get { return Instance.GetString("S59"); } } // Open
        public static String PreviousClose { get { return Instance.GetString("S60"); } } // Previous Close
        public static String Change { get { return Instance.GetString("S61"); } } // Change
        public static String LastTradeTime { get { return Instance.GetString("S62"); } } // Time
        public static String LastTrade { get { return Instance.GetString("S63"); } } // Last Trade
        public static String Positions { get { return Instance.GetString("S64"); } } // Positions
        public static String ExpressQuotes { get { return Instance.GetString("S66"); } } // EXPRESS Quotes
        public static String Date { get { return Instance.GetString("S67"); } } // Date
        public static String PortfolioName { get { return Instance.GetString("S68"); } }
        /// <summary>
        /// The default symbol list comes back as one string. Any splitting into separate symbols
        /// happens where it is used.
        /// </summary>
        public static String InitialSymbols { get { return Instance.GetString("S69"); } } // AAPL, ADBE, AMAT, AMZN, CA, CNE.A, COMS, DIS, EBAY, IBM, INTC, MSFT, MU, NTAP, NWSA, ORCL, QCOMF, SNE, TWX, YHOO
    }
}
