/*
 * Static lookups for the three table types T24, T36 and T50: the color of a number, which dozen,
 * group of ten or column it falls in, and the highest and middle number. It also holds
 * number-to-text and font-fitting helpers and layout, tween and bet constants. Color lookups pick
 * a pair of sorted number tables for the type, binary-search the first and then the second, and
 * fall back to yellow for numbers in neither. Unknown types get the T24 tables and a maximum of
 * 24, but -1 from the midpoint and dozen lookups.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
	public class UIGame7Config
	{
		/// <summary>
		/// A number in the first table is blue on T50 and black otherwise, one in the second is
		/// red, anything else is yellow. On T24, 0 is in neither table and comes back yellow; on
		/// T50, 0 is in NUM_TABLE_50_BLUE and comes back blue, while 50 comes back yellow.
		/// </summary>
		public static Color GetNumberColor(enTableType type, int num)
		{
			int[] array = null;
			int[] array2 = null;
			switch (type)
			{
			case enTableType.T24:
				array = UIGame7Config.NUM_TABLE_24_BLACK.Clone() as int[];
				array2 = UIGame7Config.NUM_TABLE_24_RED.Clone() as int[];
				break;
			case enTableType.T36:
				array = UIGame7Config.NUM_TABLE_36_BLACK.Clone() as int[];
				array2 = UIGame7Config.NUM_TABLE_36_RED.Clone() as int[];
				break;
			case enTableType.T50:
				array = UIGame7Config.NUM_TABLE_50_BLUE.Clone() as int[];
				array2 = UIGame7Config.NUM_TABLE_50_RED.Clone() as int[];
				break;
			default:
				array = (UIGame7Config.NUM_TABLE_24_BLACK.Clone() as int[]);
				array2 = (UIGame7Config.NUM_TABLE_24_RED.Clone() as int[]);
				break;
			}
			if (UIGame7Config.FindNumInArray(array, num))
			{
				if (type == enTableType.T50)
				{
					return Color.blue;
				}
				return Color.black;
			}
			else
			{
				if (UIGame7Config.FindNumInArray(array2, num))
				{
					return Color.red;
				}
				return Color.yellow;
			}
		}

		/// <summary>
		/// T36 splits by twelves: 12 gives 0, 13 gives 1, 25 gives 2, and anything at or below 12,
		/// 0 included, gives 0. T50 splits by tens with 0 to 9 and 50 both in group 0, so 19 gives
		/// 1 and 49 gives 4, while 51 and above give -1. T24 and other types give -1.
		/// </summary>
		public static int GetDozenOrHeadIndex(enTableType type, int num)
		{
			switch (type)
			{
			case enTableType.T36:
				if (num <= 12)
				{
					return 0;
				}
				if (num <= 24)
				{
					return 1;
				}
				return 2;
			case enTableType.T50:
				if ((0 <= num && num <= 9) || num == 50)
				{
					return 0;
				}
				if (num <= 19)
				{
					return 1;
				}
				if (num <= 29)
				{
					return 2;
				}
				if (num <= 39)
				{
					return 3;
				}
				if (num <= 49)
				{
					return 4;
				}
				return -1;
			default:
				return -1;
			}
		}

		public static int GetMaxIndex(enTableType ttype)
		{
			switch (ttype)
			{
			case enTableType.T24:
				return 24;
			case enTableType.T36:
				return 36;
			case enTableType.T50:
				return 50;
			default:
				return 24;
			}
		}

		/// <summary>
		/// Uses the same rule as GetNumberColor: blue or black for the first table, red for the
		/// second, yellow otherwise.
		/// </summary>
		public static Color GetBallColor(enTableType tableType, int number)
		{
			int[] blackOrBlue = null;
			int[] red = null;
			switch (tableType)
			{
			case enTableType.T24:
				blackOrBlue = (UIGame7Config.NUM_TABLE_24_BLACK.Clone() as int[]);
				red = (UIGame7Config.NUM_TABLE_24_RED.Clone() as int[]);
				break;
			case enTableType.T36:
				blackOrBlue = (UIGame7Config.NUM_TABLE_36_BLACK.Clone() as int[]);
				red = (UIGame7Config.NUM_TABLE_36_RED.Clone() as int[]);
				break;
			case enTableType.T50:
				blackOrBlue = (UIGame7Config.NUM_TABLE_50_BLUE.Clone() as int[]);
				red = (UIGame7Config.NUM_TABLE_50_RED.Clone() as int[]);
				break;
			default:
				blackOrBlue = (UIGame7Config.NUM_TABLE_24_BLACK.Clone() as int[]);
				red = (UIGame7Config.NUM_TABLE_24_RED.Clone() as int[]);
				break;
			}
			if (UIGame7Config.FindNumInArray(blackOrBlue, number))
			{
				return (tableType == enTableType.T50) ? Color.blue : Color.black;
			}
			if (UIGame7Config.FindNumInArray(red, number))
			{
				return Color.red;
			}
			return Color.yellow;
		}

		/// <summary>
		/// Maps number mod 3 to a column: remainder 1 gives 0, 2 gives 1 and 0 gives 2, so 7 gives
		/// 0, 8 gives 1 and 9 gives 2. Only T50 gives -1; every other type, T24 included, uses the
		/// mod rule.
		/// </summary>
		public static int GetColumnIndex(enTableType tableType, int number)
		{
			if (tableType == enTableType.T50)
			{
				return -1;
			}
			int remainder = number % 3;
			if (remainder == 1)
			{
				return 0;
			}
			if (remainder == 2)
			{
				return 1;
			}
			return 2;
		}

		/// <summary>
		/// Binary search over an array that must be sorted ascending, as all six NUM_TABLE arrays
		/// are. An empty array skips the loop and returns false, and a null array throws on Length.
		/// </summary>
		private static bool FindNumInArray(int[] array, int value)
		{
			int num = 0;
			int num2 = array.Length - 1;
			while (num <= num2)
			{
				int num3 = (num + num2) / 2;
				if (array[num3] == value)
				{
					return true;
				}
				if (array[num3] > value)
				{
					num2 = num3 - 1;
				}
				else
				{
					num = num3 + 1;
				}
			}
			return false;
		}

		/// <summary>
		/// Below 1000 the plain number is returned; otherwise integer division drops the remainder
		/// before formatting, so 1999 becomes the formatted 1 followed by k. Negative values are
		/// all below 1000 and stay unabbreviated.
		/// </summary>
		public static string FormatThousands(long value)
		{
			if (value < 1000L)
			{
				return value.ToString();
			}
			return StringUtils.FormatBalanceStr(value / 1000L) + "k";
		}

		/// <summary>
		/// Same grouping as GetDozenOrHeadIndex: T36 by twelves, T50 by tens with 50 in group 0,
		/// and -1 for any other type.
		/// </summary>
		public static int GetDozenIndex(enTableType tableType, int number)
		{
			if (tableType == enTableType.T36)
			{
				if (number <= 12)
				{
					return 0;
				}
				return (number <= 24) ? 1 : 2;
			}
			if (tableType == enTableType.T50)
			{
				if ((0 <= number && number <= 9) || number == 50)
				{
					return 0;
				}
				if (number <= 19)
				{
					return 1;
				}
				if (number <= 29)
				{
					return 2;
				}
				if (number <= 39)
				{
					return 3;
				}
				if (number <= 49)
				{
					return 4;
				}
				return -1;
			}
			return -1;
		}

		public static int Get2To1Index(enTableType type, int num)
		{
			if (type != enTableType.T50)
			{
				if (num % 3 == 1)
				{
					return 0;
				}
				if (num % 3 == 2)
				{
					return 1;
				}
				return 2;
			}
			return -1;
		}

		public static int GetMaxNumber(enTableType tableType)
		{
			if (tableType == enTableType.T36)
			{
				return 36;
			}
			if (tableType == enTableType.T50)
			{
				return 50;
			}
			return 24;
		}

		/// <summary>
		/// Half of each table's maximum (24, 36, 50); unknown types give -1 rather than falling
		/// back to T24.
		/// </summary>
		public static int GetTableMidNum(enTableType type)
		{
			if (type == enTableType.T24)
			{
				return 12;
			}
			if (type == enTableType.T36)
			{
				return 18;
			}
			if (type == enTableType.T50)
			{
				return 25;
			}
			return -1;
		}

		/// <summary>
		/// Starts at maxFont and shrinks by 2 while the preferred width exceeds sizeDelta.x and the
		/// size is still above 10. With an odd start the floor is 9: 15 steps to 13, 11 and then 9,
		/// where the loop stops even if the text still overflows. A start of 10 or less is kept as
		/// is.
		/// </summary>
		public static void AutoFixTextSize(Text text, int maxFont)
		{
			text.fontSize = maxFont;
			int num = maxFont;
			while (num > 10)
			{
				if (text.preferredWidth > text.rectTransform.sizeDelta.x)
				{
					text.fontSize -= 2;
					num = text.fontSize;
				}
				else
				{
					break;
				}
			}
		}

		/// <summary>
		/// Same shrink rule as AutoFixTextSize, with both stop conditions in the loop test.
		/// </summary>
		public static void FitTextSize(Text label, int startSize)
		{
			label.fontSize = startSize;
			int current = startSize;
			while (current > 10 && label.preferredWidth > label.rectTransform.sizeDelta.x)
			{
				label.fontSize -= 2;
				current = label.fontSize;
			}
		}

		/// <summary>
		/// Same result as FormatThousands: 2500 becomes the formatted 2 followed by k.
		/// </summary>
		public static string GetKg(long value)
		{
			string text = string.Empty;
			if (value < 1000L)
			{
				text = value.ToString();
			}
			else
			{
				value /= 1000L;
				text = StringUtils.FormatBalanceStr(value) + "k";
			}
			return text;
		}

		public static int GetMidNumber(enTableType tableType)
		{
			switch (tableType)
			{
			case enTableType.T24:
				return 12;
			case enTableType.T36:
				return 18;
			case enTableType.T50:
				return 25;
			default:
				return -1;
			}
		}

		/// <summary>
		/// The six NUM_TABLE arrays must stay sorted ascending for FindNumInArray. Each color
		/// lookup checks its first table before the second, so a number placed in both would take
		/// the first table's color.
		/// </summary>
		public static readonly int[] NUM_TABLE_24_BLACK = new int[]
		{
			2,
			4,
			6,
			8,
			10,
			11,
			13,
			15,
			17,
			20,
			22,
			24
		};

		public static readonly int[] NUM_TABLE_24_RED = new int[]
		{
			1,
			3,
			5,
			7,
			9,
			12,
			14,
			16,
			18,
			19,
			21,
			23
		};

		public static readonly int[] NUM_TABLE_36_BLACK = new int[]
		{
			2,
			4,
			6,
			8,
			10,
			11,
			13,
			15,
			17,
			20,
			22,
			24,
			26,
			28,
			29,
			31,
			33,
			35
		};

		public static readonly int[] NUM_TABLE_36_RED = new int[]
		{
			1,
			3,
			5,
			7,
			9,
			12,
			14,
			16,
			18,
			19,
			21,
			23,
			25,
			27,
			30,
			32,
			34,
			36
		};

		public static readonly int[] NUM_TABLE_50_BLUE = new int[]
		{
			0,
			2,
			4,
			6,
			8,
			11,
			13,
			15,
			17,
			19,
			20,
			22,
			24,
			26,
			28,
			31,
			33,
			35,
			37,
			39,
			40,
			42,
			44,
			46,
			48
		};

		public static readonly int[] NUM_TABLE_50_RED = new int[]
		{
			1,
			3,
			5,
			7,
			9,
			10,
			12,
			14,
			16,
			18,
			21,
			23,
			25,
			27,
			29,
			30,
			32,
			34,
			36,
			38,
			41,
			43,
			45,
			47,
			49
		};

		public static readonly float MoveBgYH = -100f;

		public static readonly float MoveBGYV = -100f;

		public static readonly float MoveBtnBetYH = -100f;

		public static readonly float MoveBtnBetXV = 150f;

		public static readonly float MoveBtnChips = -100f;

		public static readonly Vector2 Table3DPositionH = new Vector2(0f, -25f);

		public static readonly Vector2 Table3DPositionV = new Vector2(34f, -146f);

		public static readonly Vector2 Table3DRotationH = new Vector2(16f, 0f);

		public static readonly Vector3 Table3DScaleH = new Vector3(0.93f, 0.93f, 1f);

		public static readonly Vector3 Table3DScaleV = new Vector3(0.8f, 0.8f, 1f);

		public static readonly float TWEEN_TIME_TEXTJUMP = 0.5f;

		public static readonly float TWEEN_CHIP_FLYTIME = 0.5f;

		public static readonly int BET_START_RED = 1;

		public static readonly int BET_START_BLACK = 2;

		public static readonly int BET_START_SMALL = 1;

		public static readonly int BET_START_BIG_2436 = 20;

		public static readonly int BET_START_BIG_50 = 49;

		public static readonly int BET_START_EVEN = 2;

		public static readonly int BET_START_ODD = 1;

		public static readonly int BET_START_TWOTOONE1 = 1;

		public static readonly int BET_START_TWOTOONE2 = 2;

		public static readonly int BET_START_TWOTOONE3 = 3;

		public static readonly int BET_START_BIGEVEN_2436 = 20;

		public static readonly int BET_START_BIGEVEN_50 = 48;

		public static readonly int BET_START_BIGODD_2436 = 19;

		public static readonly int BET_START_BIGODD_50 = 49;

		public static readonly int BET_START_SMALLEVEN = 2;

		public static readonly int BET_START_SMALLODD = 1;

		public static readonly int BET_START_HEAD0 = 1;

		public static readonly int BET_START_HEAD1 = 11;

		public static readonly int BET_START_HEAD2 = 21;

		public static readonly int BET_START_HEAD3 = 31;

		public static readonly int BET_START_HEAD4 = 41;

		public static readonly int BET_START_FIRSTTWELVE = 1;

		public static readonly int BET_START_SECONDTWELVE = 13;

		public static readonly int BET_START_THIRDTWELVE = 25;

		public static readonly string HISTORY_SPECIAL_TYEP_BET = "BET";

		public static readonly string HISTORY_SPECIAL_TYEP_WIN = "WIN";

		public static readonly float TweenTime = 0.5f;

		public static readonly float TweenShanShuoTime = 0.5f;
	}
}
