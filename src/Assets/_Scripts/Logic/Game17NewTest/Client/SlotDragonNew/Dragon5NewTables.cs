/*
 * Plain row holders for five tables. Each table class owns a list with one item object per data
 * row, and each item carries an integer mID plus its string columns.
 */
using System.Collections.Generic;

// The five-dragon (17New) tables, loaded from src/Resources by GameRes: a header row of the fields, then a row per item.
namespace FenbeNex
{
    public class Language_FIVEDRAGONNEW
    {
        /// <summary>
        /// The list is get-only, so it is fixed for the table's life: rows are added to or cleared
        /// from it in place, never swapped for a new list.
        /// </summary>
        public List<Language_FIVEDRAGONNEWItem> mSzDataList { get; } = new List<Language_FIVEDRAGONNEWItem>();
    }

    public class Language_FIVEDRAGONNEWItem
    {
        public int mID { get; set; }
        /// <summary>
        /// Each language column starts as string.Empty, so a row without a translation reads as
        /// empty rather than null unless set so.
        /// </summary>
        public string cnValue { get; set; } = string.Empty;
        public string enValue { get; set; } = string.Empty;
        public string viValue { get; set; } = string.Empty;
        public string thValue { get; set; } = string.Empty;
        public string inValue { get; set; } = string.Empty;
    }

    public class Sound_FiveDragonNew
    {
        public List<Sound_FiveDragonNewItem> mSzDataList { get; } = new List<Sound_FiveDragonNewItem>();
    }

    public class Sound_FiveDragonNewItem
    {
        public int mID { get; set; }
        /// <summary>
        /// Starts as string.Empty, so a row with no sound name keeps an empty name.
        /// </summary>
        public string mSoundName { get; set; } = string.Empty;
    }

    public class Dragon_SymbolNew
    {
        public List<Dragon_SymbolNewItem> mSzDataList { get; } = new List<Dragon_SymbolNewItem>();
    }

    public class Dragon_SymbolNewItem
    {
        public int mID { get; set; }
        /// <summary>
        /// Every symbol column defaults to string.Empty, so a row that lacks, say, a jackpot icon
        /// holds an empty name instead of null.
        /// </summary>
        public string mShorthand { get; set; } = string.Empty;
        public string mIconSprite { get; set; } = string.Empty;
        public string mIconJackpot { get; set; } = string.Empty;
        public string mDragonWhite { get; set; } = string.Empty;
        public string mDragonRed { get; set; } = string.Empty;
        public string mDragonBlack { get; set; } = string.Empty;
        public string mDragonBlue { get; set; } = string.Empty;
        public string mDragonYellow { get; set; } = string.Empty;
        public string mSymbols { get; set; } = string.Empty;
    }

    public class Dragon_SymbolPoolNew
    {
        public List<Dragon_SymbolPoolNewItem> mSzDataList { get; } = new List<Dragon_SymbolPoolNewItem>();
    }

    public class Dragon_SymbolPoolNewItem
    {
        /// <summary>
        /// Rows of this table carry only their mID.
        /// </summary>
        public int mID { get; set; }
    }

    public class Dragon_ReelProbabilityNew
    {
        public List<Dragon_ReelProbabilityNewItem> mSzDataList { get; } = new List<Dragon_ReelProbabilityNewItem>();
    }

    public class Dragon_ReelProbabilityNewItem
    {
        /// <summary>
        /// Like the pool items, each row keeps just its mID.
        /// </summary>
        public int mID { get; set; }
    }
}
