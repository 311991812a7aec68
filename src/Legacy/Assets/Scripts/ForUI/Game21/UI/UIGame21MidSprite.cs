/*
 * Holds the bird grid as two parallel lists: _columns keeps each column's symbols from the bottom
 * up, and _sprites keeps the GameObject drawn for each one, always at the same length.
 * Init_Sprite_Content builds both. BeginWithShowCurrentContents then runs a coroutine that, for
 * each win in order, clears its cells, reports the win through onSpriteExplosion, waits, closes
 * the gaps and waits again. It ends by passing through Settlement back to Default and calling
 * onDropOver. Every status change made by that run goes through SetStatus, which raises
 * onDropStatusChange. The background cells are separate: three methods toggle m_ContentCells and
 * record a level per cell in _cellLevel, which Init sizes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game21
{
    // Game 21's grid: the birds of the level by column; each win explodes its birds, the ones above drop,
    // then the win is settled. The level's background cells (behind the birds) light as the level advances.
    internal sealed class UIGame21MidSprite : MonoBehaviour
    {
        internal enum enContentStatus
        {
            Default,
            Drop,
            Explosion,
            Settlement,
        }

        /// <summary>
        /// Raised after the settlement wait of a run that completes; a run stopped by ClearSprites
        /// or by a new Begin never raises it.
        /// </summary>
        internal Action onDropOver;
        /// <summary>
        /// The arguments are the win's score, the number of points it listed (out-of-range ones
        /// included) and how many cleared cells held the level's bird.
        /// </summary>
        internal Action<long, int, int> onSpriteExplosion;
        internal Action<enContentStatus> onDropStatusChange;

        [SerializeField] private RectTransform m_SpriteRoot;
        [SerializeField] private Sprite[] m_SymbolSprites;
        [SerializeField] private float m_SpriteWidth = 1f;   // the root times the level's eliminate by the columns' width (a second a column)
        [SerializeField] private GameObject[] m_ContentCells;
        [SerializeField] private float m_ExplosionTime = 0.5f;
        [SerializeField] private float m_DropTime = 0.4f;
        [SerializeField] private float m_SettlementTime = 0.5f;

        private enContentStatus _status = enContentStatus.Default;
        private List<List<int>> _columns = new List<List<int>>();
        private List<List<GameObject>> _sprites = new List<List<GameObject>>();
        /// <summary>
        /// One level per background cell. It stays null until Init runs with m_ContentCells
        /// assigned, and until then the level setters skip recording.
        /// </summary>
        private int[] _cellLevel;
        private Coroutine _routine;

        internal int ColumnCount
        {
            get { return _columns.Count; }
        }

        // The symbol at [column][row] (row 0 at the bottom), -1 when empty.
        internal int GetSymbol(int column, int row)
        {
            // A row above the column's height, or a column past the last one, gives -1, the same
            // value Explode writes into cleared cells.
            return column < _columns.Count && row < _columns[column].Count ? _columns[column][row] : -1;
        }

        internal void Init()
        {
            _status = enContentStatus.Default;
            if (m_ContentCells != null)
            {
                _cellLevel = new int[m_ContentCells.Length];
            }
        }

        internal enContentStatus GetContentCurrentStatus()
        {
            return _status;
        }

        internal float GetCurrentSpriteWidth()
        {
            return m_SpriteWidth;
        }

        // The grid of the round: [column][row] symbols.
        internal void Init_Sprite_Content(int[][] columns)
        {
            // Rebuilding first stops any run and destroys the previous sprites, so a null columns
            // array leaves an empty grid.
            DestroyAllSprites();
            if (columns == null)
            {
                return;
            }
            for (int x = 0; x < columns.Length; x++)
            {
                List<int> column = new List<int>();
                List<GameObject> sprites = new List<GameObject>();
                if (columns[x] != null)
                {
                    for (int y = 0; y < columns[x].Length; y++)
                    {
                        column.Add(columns[x][y]);
                        sprites.Add(MakeSprite(x, y, columns[x][y]));
                    }
                }
                _columns.Add(column);
                _sprites.Add(sprites);
            }
        }

        private GameObject MakeSprite(int x, int y, int symbol)
        {
            GameObject go = new GameObject("Symbol_" + x + "_" + y);
            if (m_SpriteRoot != null)
            {
                go.transform.SetParent(m_SpriteRoot, false);
            }
            // The position is the index times m_SpriteWidth: with a width of 100, column 2 row 3
            // sits at (200, 300) under the root.
            go.transform.localPosition = new Vector3(x * m_SpriteWidth, y * m_SpriteWidth, 0f);
            Image image = go.AddComponent<Image>();
            // A symbol with no entry in m_SymbolSprites still gets a cell and an Image, just with
            // no sprite.
            if (m_SymbolSprites != null && symbol >= 0 && symbol < m_SymbolSprites.Length)
            {
                image.sprite = m_SymbolSprites[symbol];
            }
            return go;
        }

        // The wins of the round play one by one: explosion, drop; then the settlement.
        internal void BeginWithShowCurrentContents(BirdsPartyProto.DelSymbolList[] delInfo, long totalWin, int stageSymbol, long curTotalWin, int bet)
        {
            if (_routine != null)
            {
                // Any previous run is stopped before the new one starts, so two runs never move
                // the same grid; the stopped run raises no onDropOver.
                StopCoroutine(_routine);
            }
            _routine = StartCoroutine(PlayContents(delInfo, stageSymbol));
        }

        private IEnumerator PlayContents(BirdsPartyProto.DelSymbolList[] delInfo, int stageSymbol)
        {
            if (delInfo != null)
            {
                foreach (BirdsPartyProto.DelSymbolList del in delInfo)
                {
                    SetStatus(enContentStatus.Explosion);
                    // Explode runs first so stageCount is known; the callback then fires before
                    // the wait, while the status is Explosion.
                    int stageCount = Explode(del, stageSymbol);
                    if (onSpriteExplosion != null)
                    {
                        onSpriteExplosion(del.winScore, del.allPoint == null ? 0 : del.allPoint.Length, stageCount);
                    }
                    yield return new WaitForSeconds(m_ExplosionTime);
                    SetStatus(enContentStatus.Drop);
                    Drop();
                    yield return new WaitForSeconds(m_DropTime);
                }
            }
            // With null or empty delInfo, the run goes straight to Settlement.
            SetStatus(enContentStatus.Settlement);
            yield return new WaitForSeconds(m_SettlementTime);
            // _routine is cleared before the final callbacks, so a handler can start a new run
            // without stopping this one.
            _routine = null;
            SetStatus(enContentStatus.Default);
            if (onDropOver != null)
            {
                onDropOver();
            }
        }

        // The win's birds go; returns how many of them were the level's bird.
        private int Explode(BirdsPartyProto.DelSymbolList del, int stageSymbol)
        {
            int stageCount = 0;
            if (del.allPoint == null)
            {
                return 0;
            }
            foreach (BirdsPartyProto.SymbolInfo point in del.allPoint)
            {
                // Points outside the grid, as it stands after earlier wins' drops, are skipped
                // without being counted.
                if (point.posx < 0 || point.posx >= _columns.Count || point.posy < 0 || point.posy >= _columns[point.posx].Count)
                {
                    continue;
                }
                // The symbol is compared before it is set to -1 below.
                if (_columns[point.posx][point.posy] == stageSymbol)
                {
                    stageCount++;
                }
                // Cleared cells stay in both lists, as -1 with a null sprite, until Drop removes
                // them; this keeps the other points' indices valid within this win.
                _columns[point.posx][point.posy] = -1;
                if (_sprites[point.posx][point.posy] != null)
                {
                    Destroy(_sprites[point.posx][point.posy]);
                    _sprites[point.posx][point.posy] = null;
                }
            }
            return stageCount;
        }

        // The birds above the holes fall down.
        private void Drop()
        {
            for (int x = 0; x < _columns.Count; x++)
            {
                // Walking from the top down stops RemoveAt from shifting indices not yet visited.
                // For example, the column [3, -1, 5, -1] loses rows 3 and 1 and becomes [3, 5].
                for (int y = _columns[x].Count - 1; y >= 0; y--)
                {
                    if (_columns[x][y] == -1)
                    {
                        _columns[x].RemoveAt(y);
                        _sprites[x].RemoveAt(y);
                    }
                }
                // Survivors jump to their new row at once, with no animation; in that example the
                // 5 moves from row 2 to row 1.
                for (int y = 0; y < _sprites[x].Count; y++)
                {
                    if (_sprites[x][y] != null)
                    {
                        _sprites[x][y].transform.localPosition = new Vector3(x * m_SpriteWidth, y * m_SpriteWidth, 0f);
                    }
                }
            }
        }

        private void SetStatus(enContentStatus status)
        {
            _status = status;
            if (onDropStatusChange != null)
            {
                onDropStatusChange(status);
            }
        }

        // The rolls stop; the birds stay.
        internal void ClearSprites()
        {
            if (_routine != null)
            {
                StopCoroutine(_routine);
                _routine = null;
            }
            // Only the coroutine and the status are reset, without raising onDropStatusChange; the
            // sprites and symbols are kept.
            _status = enContentStatus.Default;
        }

        internal void DestroyAllSprites()
        {
            ClearSprites();
            foreach (List<GameObject> column in _sprites)
            {
                foreach (GameObject go in column)
                {
                    if (go != null)
                    {
                        Destroy(go);
                    }
                }
            }
            // Both lists are emptied after the sprites are destroyed, so ColumnCount stays 0 until
            // the next Init_Sprite_Content.
            _sprites.Clear();
            _columns.Clear();
        }

        // The first and the last bird's places (where the free game trigger flies from and to).
        internal Tuple<Vector3, Vector3> GetFirstAndLastSpriteWorldPosition()
        {
            Vector3 first = transform.position;
            Vector3 last = transform.position;
            bool found = false;
            // The walk goes column by column, bottom row first. So first is the lowest bird of the
            // leftmost non-empty column, and last is the top bird of the rightmost one; with no
            // birds, both are this object's position.
            foreach (List<GameObject> column in _sprites)
            {
                foreach (GameObject go in column)
                {
                    if (go == null)
                    {
                        continue;
                    }
                    if (!found)
                    {
                        first = go.transform.position;
                        found = true;
                    }
                    last = go.transform.position;
                }
            }
            return new Tuple<Vector3, Vector3>(first, last);
        }

        // The level's background cells all show again (the root waits on it in its cascade).
        internal System.Collections.IEnumerator ResetAllSpritesUIStatus()
        {
            // As an iterator, this runs only when the caller iterates it, and it finishes without
            // yielding.
            if (m_ContentCells == null)
            {
                yield break;
            }
            for (int i = 0; i < m_ContentCells.Length; i++)
            {
                if (m_ContentCells[i] != null)
                {
                    m_ContentCells[i].SetActive(true);
                }
            }
        }

        // The background cells up to index show for the level; the ones after hide.
        internal void SetContentsShow(int index, int level)
        {
            if (m_ContentCells == null)
            {
                return;
            }
            for (int i = 0; i < m_ContentCells.Length; i++)
            {
                if (m_ContentCells[i] != null)
                {
                    // Index 2 shows cells 0 to 2 and hides the rest, while index -1 hides them
                    // all. Levels are written only for the shown cells; hidden cells keep their
                    // previous level.
                    m_ContentCells[i].SetActive(i <= index);
                }
                if (_cellLevel != null && i <= index)
                {
                    _cellLevel[i] = level;
                }
            }
        }

        // One background cell shows for the level.
        internal void SetShow(int index, int level)
        {
            if (m_ContentCells == null || index < 0 || index >= m_ContentCells.Length)
            {
                // Unlike SetContentsShow, an out-of-range index is ignored here and the other
                // cells are left as they are.
                return;
            }
            if (m_ContentCells[index] != null)
            {
                m_ContentCells[index].SetActive(true);
            }
            if (_cellLevel != null)
            {
                _cellLevel[index] = level;
            }
        }
    }
}
