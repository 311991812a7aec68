/*
 * Animates three ScrollRect columns by swapping sprite frames on a fixed set of images rather than
 * by moving real items. Each frame, Update polls every column's vertical normalized position. When
 * it has changed, RefreshScroll maps it to a window of dragon types taken from that column's
 * strip. It then picks one frame per image from the matching sprite sequence, sets a horizontal
 * scale from a curve, and writes both image sets. BuildFakeData builds each strip with the shown
 * types at its head and the target types at its tail. Init must run first, and SetWinData must run
 * before SetFakeData.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

namespace Game20
{
	internal sealed class UIGame20SpecialAniForScroll : MonoBehaviour
	{
		[SerializeField]
		private int m_FPS = 60;

		//每个layout 管理几张图片 
		[SerializeField]
		private int m_PerScrollImgCount = 3;

		[SerializeField]
		private Sprite[] m_DragonSptGold;
		[SerializeField]
		private Sprite[] m_DragonSptBlue;
		[SerializeField]
		private Sprite[] m_DragonSptGray;
		[SerializeField]
		private Sprite[] m_DragonSptRed;

		/// <summary>
		/// Images are laid out column by column: column c owns indices c * m_PerScrollImgCount
		/// onward, and m_ScrollImgV mirrors m_ScrollImg one to one.
		/// </summary>
		[SerializeField]
		private ScrollRect[] m_ScrollTarget;
		[SerializeField]
		private Image[] m_ScrollImg;
		[SerializeField]
		private Image[] m_ScrollImgV;

		/// <summary>
		/// Column 1 uses m_ScaleCurver1 and every other column uses m_ScaleCurver2. The defaults
		/// are flat at 1, so they leave the scale unchanged.
		/// </summary>
		[SerializeField]
		private AnimationCurve m_ScaleCurver1 = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1, 1));
		[SerializeField]
		private AnimationCurve m_ScaleCurver2 = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1, 1));

		int[] _scrollChildCountCache;
		float[] _curScrollPositionValueCache;
		/// <summary>
		/// One item's share of the normalized range per column, which is 1 divided by the content
		/// child count.
		/// </summary>
		float[] _scrollPerItemOffset;

		int[][] _scrollCurShowDragonTypeData;
		/// <summary>
		/// A strip of at least six types per column. The first three slots are the shown types and
		/// the last three are the target types.
		/// </summary>
		int[][] _scrollFakeDragonTypeData;
		int[][] _scrollWinDragonTypeData;

		//调试用的debug
		public int[] m_FakeFake0;
		public int[] m_FakeFake1;
		public int[] m_FakeFake2;

		public float m_CurIndex;
		public float m_CurClip;

		internal enum DragonType
		{
			Gold,
			Blue,
			Gray,
			Red,
			DragonEnd,
		}

		/// <summary>
		/// Resets the strips, stores dragonTypes as the shown data, and draws each column at its
		/// current position. Each inner array needs at least three entries.
		/// </summary>
		internal void Init(int[][] dragonTypes)
		{
			Debug.Log("------" + gameObject.name);
			_scrollChildCountCache = new int[m_PerScrollImgCount];
			_curScrollPositionValueCache = new float[m_PerScrollImgCount];
			_scrollPerItemOffset = new float[m_PerScrollImgCount];

			_scrollCurShowDragonTypeData = new int[3][];
			_scrollFakeDragonTypeData = new int[3][];
			CheckData(dragonTypes);
			_scrollCurShowDragonTypeData = dragonTypes;
			for (int i = 0; i < 3; i++)
			{
				BuildFakeData(i, _scrollCurShowDragonTypeData[i], _scrollCurShowDragonTypeData[i]);
				RefreshScroll(i, m_ScrollTarget[i].normalizedPosition);
			}

		}

		internal void SetWinData(int[][] winData)
		{
			if (_scrollWinDragonTypeData != null)
			{
				// The previous target becomes what is shown, so the next strip runs from last
				// round's result to the new one. Only the outer array is cloned.
				_scrollCurShowDragonTypeData = _scrollWinDragonTypeData.Clone() as int[][];
			}
			_scrollWinDragonTypeData = winData;
			for (int i = 0; i < 3; i++)
			{
				BuildFakeData(i, _scrollCurShowDragonTypeData[i], _scrollWinDragonTypeData[i]);
			}
		}

		internal void SetFakeData(int scrollIndex, int[] fakeData)
		{
			// The caller's array becomes the strip and its ends are overwritten in place. Its
			// middle survives only if it holds six or more entries. SetWinData must have run
			// first.
			_scrollFakeDragonTypeData[scrollIndex] = fakeData;
			BuildFakeData(scrollIndex, _scrollCurShowDragonTypeData[scrollIndex], _scrollWinDragonTypeData[scrollIndex]);
		}

		Sprite[][] GetColumnClips(int scrollIndex, float position)
		{
			// For a strip of six, maxIndex is 4. Position 1 starts at index 4, so the images from
			// last to first read types 4, 5, then 0 after wrapping.
			int maxIndex = _scrollFakeDragonTypeData[scrollIndex].Length - 2;
			int startIndex = Mathf.RoundToInt(position * maxIndex);
			int index = startIndex;
			m_CurClip = position;
			m_CurIndex = position * maxIndex;
			Sprite[][] clips = new Sprite[m_PerScrollImgCount][];
			try
			{
				for (int i = m_PerScrollImgCount - 1; i >= 0; i--)
				{
					clips[i] = GetDragonSprites(_scrollFakeDragonTypeData[scrollIndex][index]);
					index++;
					index = ((index >= _scrollFakeDragonTypeData[scrollIndex].Length) ? 0 : index);
				}
			}
			catch
			{
				// Any failure falls back to three gold sequences.
				Debug.Log("error at get dragon type -------" + index);
				clips = new Sprite[3][]
				{
			m_DragonSptGold,
			m_DragonSptGold,
			m_DragonSptGold
				};
			}
			return clips;
		}

		void RefreshScroll(int scrollIndex, Vector2 position)
		{
			// The per-item offset is recomputed only when the content's child count changes.
			if (_scrollChildCountCache[scrollIndex] != m_ScrollTarget[scrollIndex].content.childCount)
			{
				_scrollChildCountCache[scrollIndex] = m_ScrollTarget[scrollIndex].content.childCount;
				_scrollPerItemOffset[scrollIndex] = 1f / _scrollChildCountCache[scrollIndex];
			}
			_curScrollPositionValueCache[scrollIndex] = position.y;
			// With three images per column, column 1 writes images 3 to 5.
			int imgOffset = scrollIndex * m_PerScrollImgCount;
			var tuple = GetSpritesAndScales(scrollIndex, position.y);
			if (tuple != null && tuple.Item1 != null)
			{
				for (int i = 0; i < tuple.Item1.Length; i++)
				{
					m_ScrollImg[imgOffset + i].sprite = tuple.Item1[i];
					m_ScrollImg[imgOffset + i].gameObject.transform.localScale = new Vector3(tuple.Item2[i], 1f, 1f);
					// Empty types yield null sprites, so those images are hidden instead of
					// showing a blank.
					if (m_ScrollImg[imgOffset + i].sprite == null)
					{
						m_ScrollImg[imgOffset + i].enabled = false;
					}
					else
					{
						m_ScrollImg[imgOffset + i].enabled = true;
					}
					m_ScrollImgV[imgOffset + i].sprite = tuple.Item1[i];
					m_ScrollImgV[imgOffset + i].gameObject.transform.localScale = new Vector3(tuple.Item2[i], 1f, 1f);
					if (m_ScrollImgV[imgOffset + i].sprite == null)
					{
						m_ScrollImgV[imgOffset + i].enabled = false;
					}
					else
					{
						m_ScrollImgV[imgOffset + i].enabled = true;
					}
				}
			}
		}

		void Update()
		{
			CheckScroll(0, m_ScrollTarget[0].normalizedPosition);
			CheckScroll(1, m_ScrollTarget[1].normalizedPosition);
			CheckScroll(2, m_ScrollTarget[2].normalizedPosition);
		}

		/// <summary>
		/// Type 0 and unknown values get an all-null array as long as the gold sequence, which
		/// keeps frame indexing in range.
		/// </summary>
		Sprite[] GetDragonSprites(int dragonType)
		{
			switch (dragonType)
			{
				case 1:
					return m_DragonSptBlue;
				case 2:
					return m_DragonSptGray;
				case 3:
					return m_DragonSptRed;
				case 4:
					return m_DragonSptGold;
				case 0:
					return new Sprite[m_DragonSptGold.Length];
				default:
					return new Sprite[m_DragonSptGold.Length];
			}
		}

		AnimationCurve GetScaleCurve(int scrollIndex)
		{
			if (scrollIndex == 1)
			{
				return m_ScaleCurver1;
			}
			return m_ScaleCurver2;
		}

		internal void CheckData(int[][] data)
		{
			if (data == null)
			{
				return;
			}
		}

		void CheckScroll(int scrollIndex, Vector2 position)
		{
			if (_curScrollPositionValueCache == null || _curScrollPositionValueCache.Length <= scrollIndex)
			{
				return;
			}
			// Exact comparison: only an unchanged y skips the redraw.
			if (Mathf.Abs(_curScrollPositionValueCache[scrollIndex] - position.y) == 0f)
			{
				return;
			}
			RefreshScroll(scrollIndex, position);
		}

		Tuple<Sprite[], float[]> GetSpritesAndScales(int scrollIndex, float position)
		{
			var sprites = new Sprite[m_PerScrollImgCount];
			// Fraction of the way through the current item. With four children the offset is 0.25,
			// so position 0.3 gives 0.2.
			var clip = Mathf.Clamp01(position % _scrollPerItemOffset[scrollIndex] / _scrollPerItemOffset[scrollIndex]);
			var clips = GetColumnClips(scrollIndex, position);
			var curve = GetScaleCurve(scrollIndex);
			int segment = clips[0].Length / m_PerScrollImgCount;
			int clipIndex = (int)(clips[0].Length * clip);
			var startIndex = new int[m_PerScrollImgCount];
			startIndex[0] = clipIndex;
			sprites[0] = clips[0][clipIndex];
			for (int i = 1; i < m_PerScrollImgCount; i++)
			{
				clipIndex += segment;
				// With 12 frames the segment is 4. A start frame of 10 gives frames 10, 2 and 6,
				// since one subtraction suffices while the segment stays below the length. All
				// sequences are indexed by the first one's length.
				clipIndex = (clipIndex >= clips[i].Length) ? clipIndex - clips[i].Length : clipIndex;
				startIndex[i] = clipIndex;
				sprites[i] = clips[i][clipIndex];
			}
			var floats = new float[m_PerScrollImgCount];
			for (int i = 0; i < m_PerScrollImgCount; i++)
			{
				// Scale follows each image's frame fraction, for example 2 / 12 on the curve.
				floats[i] = curve.Evaluate((float)startIndex[i] / clips[i].Length);
			}
			return new Tuple<Sprite[], float[]>(sprites, floats);
		}

		internal void SetShowData(int scrollIndex, int[] showData)
		{
			if (showData == null)
			{
				return;
			}
			// Uses the shown data for both ends, so the strip starts and ends on the same symbols.
			_scrollCurShowDragonTypeData[scrollIndex] = showData;
			BuildFakeData(scrollIndex, _scrollCurShowDragonTypeData[scrollIndex], _scrollCurShowDragonTypeData[scrollIndex]);
		}

		/// <summary>
		/// With three images per column, indices 1, 4 and 7 are the middle image of columns 0 to 2
		/// in each image set.
		/// </summary>
		internal GameObject[][] GetCenterImageObjects()
		{
			GameObject[][] objects = new GameObject[2][]
			{
		new GameObject[3]
		{
			m_ScrollImg[1].gameObject,
			m_ScrollImg[4].gameObject,
			m_ScrollImg[7].gameObject
		},
		new GameObject[3]
		{
			m_ScrollImgV[1].gameObject,
			m_ScrollImgV[4].gameObject,
			m_ScrollImgV[7].gameObject
		}
			};
			return objects;
		}

		void BuildFakeData(int scrollIndex, int[] head, int[] tail)
		{
			// Strips shorter than six are replaced. The tail is copied before the head, so with
			// exactly six slots the head and tail never overlap.
			if (_scrollFakeDragonTypeData[scrollIndex] == null || _scrollFakeDragonTypeData[scrollIndex].Length < 6)
			{
				_scrollFakeDragonTypeData[scrollIndex] = new int[6];
			}
			Array.Copy(tail, 0, _scrollFakeDragonTypeData[scrollIndex], _scrollFakeDragonTypeData[scrollIndex].Length - 3, 3);
			Array.Copy(head, 0, _scrollFakeDragonTypeData[scrollIndex], 0, 3);
			// These share the strip arrays by reference for inspection.
			m_FakeFake0 = this._scrollFakeDragonTypeData[0];
			m_FakeFake1 = this._scrollFakeDragonTypeData[1];
			m_FakeFake2 = this._scrollFakeDragonTypeData[2];
		}
	}
}
