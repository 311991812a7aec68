/*
 * Drives a history panel that draws two grids of result cells, each 6 rows by 16 columns and each
 * kept in two copies (the plain one and the V one). Init binds every cell from the children of
 * four root objects. ShowRoadMap then clears the grids and lights cells at the row and column
 * carried by each historyBall, colouring bow entries by even/odd and box entries by a threshold of
 * 11. A second path, AddKuangKuang and AddQuanQuan, computes positions itself: Judge lays values
 * out in streak columns kept in the CurData lists, and SetData draws them. Open and Close show and
 * hide the panel and manage the close-button listener.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Game13
{
    public class UIGame13DataRecord : MonoBehaviour
    {
        /// <summary>
        /// Red and blue sprites for the KuangKuang grid cells; ShowRoadMap uses blue for even balls
        /// and red for odd ones.
        /// </summary>
        [SerializeField] private Sprite mKuangKuangRed;

        [SerializeField] private Sprite mKuangKuangBlue;

        /// <summary>
        /// Sprites for QuanQuan cells: red marks values below 11 in ShowRoadMap, or Small in
        /// SetData; blue marks the rest.
        /// </summary>
        [SerializeField] private Sprite mQuanQuanRed;

        [SerializeField] private Sprite mQuanQuanBlue;


        /// <summary>
        /// Parent whose children, in order, become the 96 KuangKuang cells when Init runs; the V
        /// roots feed the V copies the same way.
        /// </summary>
        [SerializeField] private GameObject mKuangkuangRoot;

        [SerializeField] private GameObject mKuangkuangRootV;

        [SerializeField] private GameObject mQuanQuanRoot;

        [SerializeField] private GameObject mQuanQuanRootV;

        //关闭按钮
        [SerializeField] private Button m_close;

        //历史记录
        [SerializeField] private GameObject m_history;

        //游戏规则
        [SerializeField] private GameObject m_rule;

        //现金流水
        [SerializeField] private GameObject m_payment;


        /// <summary>
        /// Cell lookup indexed [row, column] with 6 rows and 16 columns; filled by Init, and
        /// holding nulls until then.
        /// </summary>
        private GameObject[,] mKuangKuang = new GameObject[6, 16];

        private GameObject[,] mKuangKuangV = new GameObject[6, 16];

        private GameObject[,] mQuanQuan = new GameObject[6, 16];

        private GameObject[,] mQuanQuanV = new GameObject[6, 16];


        /// <summary>
        /// Runs placed by Judge for one grid: each inner list is one run of same-type values in
        /// placement order, and its first entry decides the run's type.
        /// </summary>
        private List<List<UIData>> CurDataKuangKuangLst = new List<List<UIData>>();

        private List<List<UIData>> CurDataQuanQuanLst = new List<List<UIData>>();

        private List<List<UIData>> CurDataKuangKuangLstV = new List<List<UIData>>();

        private List<List<UIData>> CurDataQuanQuanLstV = new List<List<UIData>>();

        /// <summary>
        /// Category that Judge compares to decide whether a value extends the current run; Odd/Even
        /// serve the KuangKuang grids and Big/Small the QuanQuan grids.
        /// </summary>
        private enum KuangKuangType
        {
            Odd = 0,
            Even = 1,
            Big = 2,
            Small = 3
        }

        /// <summary>
        /// x is the column (0..15) and y the row (0..5) where a value is drawn; turnedRight is set
        /// once a run has moved sideways, so later values of the same run keep moving right instead
        /// of down.
        /// </summary>
        private struct UIData
        {
            public int x;
            public int y;
            public int value;
            public KuangKuangType type;
            public bool turnedRight;
        }


        // Start is called before the first frame update
        private void Start()
        {
        }


        /// <summary>
        /// Hides every KuangKuang cell in both copies and forgets the placed runs, so Judge starts
        /// again at (0,0). Null cells are skipped, which lets this run before Init has bound them.
        /// </summary>
        private void ClearKuangKuang()
        {
            if (mKuangKuang == null || mKuangKuang.Length == 0)
            {
                return;
            }

            for (int i = 0; i < 6; i++)
            for (int j = 0; j < 16; j++)
                if (mKuangKuang[i, j] != null)
                    mKuangKuang[i, j].SetActive(false);
            if (mKuangKuangV == null || mKuangKuangV.Length == 0)
            {
                return;
            }

            for (int i = 0; i < 6; i++)
            for (int j = 0; j < 16; j++)
                if (mKuangKuangV[i, j] != null)
                    mKuangKuangV[i, j].SetActive(false);
            CurDataKuangKuangLst.Clear();
            CurDataKuangKuangLstV.Clear();
        }


        /// <summary>
        /// Feeds each value through Judge and SetData, once for the plain grid and once for the V
        /// grid with a separate run list, so both copies lay out identically. An even value gets
        /// the type named Odd, which SetData draws with the blue sprite, matching the even colour
        /// in ShowRoadMap: 4 becomes Odd and blue, 7 becomes Even and red.
        /// </summary>
        private void AddKuangKuang(params int[] vals)
        {
            for (int i = 0; i < vals.Length; i++)
            {
                KuangKuangType type = vals[i] % 2 == 0 ? KuangKuangType.Odd : KuangKuangType.Even;
                UIData data = new UIData { value = vals[i], type = type, turnedRight = false };
                data = Judge(CurDataKuangKuangLst, data, mKuangKuang);
                SetData(mKuangKuang, data);
            }

            for (int i = 0; i < vals.Length; i++)
            {
                KuangKuangType type = vals[i] % 2 == 0 ? KuangKuangType.Odd : KuangKuangType.Even;
                UIData data = new UIData { value = vals[i], type = type, turnedRight = false };
                data = Judge(CurDataKuangKuangLstV, data, mKuangKuangV);
                SetData(mKuangKuangV, data);
            }
        }

        /// <summary>
        /// Removing all listeners pairs with Open, which adds the close handler each time it shows
        /// the panel.
        /// </summary>
        internal void Close()
        {
            m_close.onClick.RemoveAllListeners();
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// With isnew true, a panel that is already active is left alone and false is returned;
        /// otherwise the history, rule and payment subpanels are hidden, the panel is shown and the
        /// close handler is attached.
        /// </summary>
        internal bool Open(bool isnew)
        {
            if (isnew && this.gameObject.activeSelf)
            {
                return false;
            }

            m_history.SetActive(false);
            m_rule.SetActive(false);
            m_payment.SetActive(false);
            this.gameObject.SetActive(true);
            m_close.onClick.AddListener(OnClickClose);
            return true;
        }

        /// <summary>
        /// Same steps as ShowRoadMap: clears both grids and, for a non-null RoadMapData, draws its
        /// bow and box entries at their own row and column.
        /// </summary>
        public void bauo(object b)
        {
            ClearKuangKuang();
            ClearQuanQuan();
            RoadMapData packet = new RoadMapData();
            if (b == null)
            {
                return;
            }

            // The cast throws if the argument is any other type. Each his.row must be 0..5 and
            // each his.column 0..15, and Init must have bound the cells, or the indexing below
            // fails.
            packet = (RoadMapData)b;
            foreach (SICBOProto.historyBall his in packet.bow)
            {
                mKuangKuang[his.row, his.column].SetActive(true);
                mKuangKuangV[his.row, his.column].SetActive(true);
                // Even balls get the blue box sprite, odd ones red.
                if (his.ball % 2 == 0)
                {
                    mKuangKuang[his.row, his.column].GetComponentInChildren<Image>().sprite = mKuangKuangBlue;
                    mKuangKuangV[his.row, his.column].GetComponentInChildren<Image>().sprite = mKuangKuangBlue;
                }
                else
                {
                    mKuangKuang[his.row, his.column].GetComponentInChildren<Image>().sprite = mKuangKuangRed;
                    mKuangKuangV[his.row, his.column].GetComponentInChildren<Image>().sprite = mKuangKuangRed;
                }

                mKuangKuang[his.row, his.column].GetComponentInChildren<Text>().text = his.ball + "";
                mKuangKuangV[his.row, his.column].GetComponentInChildren<Text>().text = his.ball + "";
            }

            foreach (SICBOProto.historyBall his in packet.box)
            {
                mQuanQuan[his.row, his.column].SetActive(true);
                mQuanQuanV[his.row, his.column].SetActive(true);
                // Values below 11 get the red circle sprite, and values of 11 and above get the
                // blue one.
                if (his.ball < 11)
                {
                    mQuanQuan[his.row, his.column].GetComponentInChildren<Image>().sprite = mQuanQuanRed;
                    mQuanQuanV[his.row, his.column].GetComponentInChildren<Image>().sprite = mQuanQuanRed;
                }
                else
                {
                    mQuanQuan[his.row, his.column].GetComponentInChildren<Image>().sprite = mQuanQuanBlue;
                    mQuanQuanV[his.row, his.column].GetComponentInChildren<Image>().sprite = mQuanQuanBlue;
                }

                mQuanQuan[his.row, his.column].GetComponentInChildren<Text>().text = his.ball + "";
                mQuanQuanV[his.row, his.column].GetComponentInChildren<Text>().text = his.ball + "";
            }
        }

        /// <summary>
        /// Picks the cell for the next value and records it in Data, the run list for that grid;
        /// CurPos is checked for occupied cells and hidden when the grid wraps. Runs flow down a
        /// column and, when blocked by an occupied cell or the bottom row, turn right along the
        /// same row. A change of type starts a fresh run at row 0 in a column further right.
        /// Whenever a placement would pass column 15, the grid is wiped and placement restarts at
        /// (0,0).
        /// </summary>
        private UIData Judge(List<List<UIData>> Data, UIData data, GameObject[,] CurPos)
        {
            // The first value in an empty grid goes top-left.
            if (Data.Count == 0)
            {
                data.x = 0;
                data.y = 0;
                data.turnedRight = false;
                Data.Add(new List<UIData> { data });
            }
            else
            {
                // The run type is read from the first entry of the newest run.
                KuangKuangType LastType = Data[Data.Count - 1][0].type;
                if (data.type.Equals(LastType))
                {
                    bool isOK = false;
                    List<UIData> _data = Data[Data.Count - 1];
                    UIData last = _data[_data.Count - 1];
                    if (last.x < 16 && last.y < 6)
                    {
                        // Not yet turned and above the bottom row, so try the cell directly below.
                        if (!last.turnedRight && last.y < 5)
                        {
                            data.x = last.x;
                            data.y = last.y + 1;
                            // The cell below is already taken by an earlier run, so turn right
                            // along the current row, or wrap if already in the last column.
                            if (CurPos[data.y, data.x].activeSelf)
                            {
                                if (last.x == 15)
                                {
                                    isOK = true;
                                }
                                else
                                {
                                    data.x = last.x + 1;
                                    data.y = last.y;
                                    data.turnedRight = true;
                                }
                            }
                        }
                        else
                        {
                            // Already turned or on row 5, so move right; in column 15 there is no
                            // room and the grid wraps. From an empty grid, seven same-type values
                            // land at (0,0) through (0,5), then at (1,5) with turnedRight set, and
                            // an eighth lands at (2,5).
                            if (last.x == 15)
                            {
                                isOK = true;
                            }
                            else
                            {
                                data.x = last.x + 1;
                                data.y = last.y;
                                data.turnedRight = true;
                            }
                        }

                        if (!isOK)
                        {
                            _data.Add(data);
                        }
                        else
                        {
                            // Wrap: every cell of this grid is hidden and the run list is emptied,
                            // then the value starts a new run at (0,0); turnedRight is still false
                            // because this path never sets it.
                            _data = null;
                            foreach (GameObject item in CurPos)
                            {
                                item.gameObject.SetActive(false);
                            }

                            Data.Clear();
                            data.x = 0;
                            data.y = 0;
                            _data = new List<UIData> { data };
                            Data.Add(_data);
                        }
                    }
                }
                else if (Data[Data.Count - 1][0].x == 15)
                {
                    // The type changed and the newest run started in column 15, leaving no column
                    // for a new run, so the grid wraps and the value goes to (0,0).
                    foreach (GameObject item in CurPos)
                    {
                        item.gameObject.SetActive(false);
                    }

                    Data.Clear();
                    data.x = 0;
                    data.y = 0;
                    Data.Add(new List<UIData> { data });
                }
                else
                {
                    // The type changed, so the new run goes to row 0 of the next free column.
                    List<UIData> last = Data[Data.Count - 1];
                    UIData da = last[last.Count - 1];
                    // The run's first and last entries share a row, so it has one entry or turned
                    // right on its starting row. The new run then goes just right of its last
                    // entry: a run at (3,0),(4,0) puts the next value at (5,0), or the grid wraps
                    // when that entry is in column 15.
                    if (last[0].y == da.y)
                    {
                        if (da.x == 15)
                        {
                            last = null;
                            foreach (GameObject item in CurPos)
                            {
                                item.gameObject.SetActive(false);
                            }

                            Data.Clear();
                            data.x = 0;
                        }
                        else
                        {
                            data.x = last[last.Count - 1].x + 1;
                        }
                    }
                    else
                    {
                        // The run went down before any turn, so the new run starts one column
                        // right of the run's first entry: (0,0),(0,1),(0,2) puts the next value at
                        // (1,0), and (2,0),(2,1),(3,1) puts it at (3,0).
                        data.x = Data[Data.Count - 1][0].x + 1;
                    }

                    data.y = 0;
                    Data.Add(new List<UIData> { data });
                }
            }

            return data;
        }

        /// <summary>
        /// Same two-pass flow as AddKuangKuang, but with a threshold: values at or above eqv are
        /// Big (blue) and the rest are Small (red). With eqv 11, 11 becomes Big and 10 becomes
        /// Small, matching the box colours in ShowRoadMap.
        /// </summary>
        private void AddQuanQuan(int eqv, params int[] vals)
        {
            for (int i = 0; i < vals.Length; i++)
            {
                KuangKuangType type = vals[i] >= eqv ? KuangKuangType.Big : KuangKuangType.Small;
                UIData data = new UIData { value = vals[i], type = type, turnedRight = false };
                data = Judge(CurDataQuanQuanLst, data, mQuanQuan);
                SetData(mQuanQuan, data);
            }

            for (int i = 0; i < vals.Length; i++)
            {
                KuangKuangType type = vals[i] >= eqv ? KuangKuangType.Big : KuangKuangType.Small;
                UIData data = new UIData { value = vals[i], type = type, turnedRight = false };
                data = Judge(CurDataQuanQuanLstV, data, mQuanQuanV);
                SetData(mQuanQuanV, data);
            }
        }

        /// <summary>
        /// QuanQuan counterpart of ClearKuangKuang, hiding both copies and emptying both run lists.
        /// </summary>
        private void ClearQuanQuan()
        {
            if (mQuanQuan == null || mQuanQuan.Length == 0)
            {
                return;
            }

            for (int i = 0; i < 6; i++)
            for (int j = 0; j < 16; j++)
                if (mQuanQuan[i, j] != null)
                    mQuanQuan[i, j].SetActive(false);

            if (mQuanQuanV == null || mQuanQuanV.Length == 0)
            {
                return;
            }

            for (int i = 0; i < 6; i++)
            for (int j = 0; j < 16; j++)
                if (mQuanQuanV[i, j] != null)
                    mQuanQuanV[i, j].SetActive(false);
            CurDataQuanQuanLst.Clear();
            CurDataQuanQuanLstV.Clear();
        }

        /// <summary>
        /// True only when val lists exactly the values held in Data, in placement order; the walk
        /// runs backwards from the last entry of the newest run and from the end of val. For Data
        /// [[3,5],[4]], val {3,5,4} matches and {3,4,5} does not. An empty Data returns false even
        /// for an empty val.
        /// </summary>
        private bool Compare(List<List<UIData>> Data, int[] val)
        {
            if (val.Length != Data.Sum(d => d.Count))
            {
                return false;
            }

            if (Data.Count == 0)
            {
                return false;
            }

            int j = val.Length - 1;
            for (int i = Data.Count - 1; i >= 0; i--)
            {
                for (int k = Data[i].Count - 1; k >= 0; k--)
                {
                    if (Data[i][k].value != val[j])
                    {
                        return false;
                    }

                    j--;
                }
            }

            return true;
        }

        /// <summary>
        /// Same steps as Close.
        /// </summary>
        internal void baur()
        {
            m_close.onClick.RemoveAllListeners();
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Each time the panel becomes active both grids are cleared, since a null map only clears.
        /// </summary>
        private void OnEnable()
        {
            ShowRoadMap(null);
        }

        // 销毁界面

        private void OnDestroy()
        {
            // Releases the sprite, root and cell-array references plus CurDataKuangKuangLst and
            // CurDataQuanQuanLst when the object is destroyed.
            mKuangKuangRed = null;
            mKuangKuangBlue = null;
            mQuanQuanRed = null;
            mQuanQuanBlue = null;
            mKuangkuangRoot = null;
            mQuanQuanRoot = null;
            mKuangkuangRootV = null;
            mQuanQuanRootV = null;
            mKuangKuang = null;
            mQuanQuan = null;
            mKuangKuangV = null;
            mQuanQuanV = null;
            CurDataKuangKuangLst = null;
            CurDataQuanQuanLst = null;
        }

        /// <summary>
        /// Static handler attached by Open; instead of hiding this panel directly, it asks the
        /// game's root UI to close all popups.
        /// </summary>
        private static void OnClickClose()
        {
            UIGame13Root.GetInstance().ClosePopups(ClosePopupType.CloseAll);
        }

        /// <summary>
        /// Shows the cell at the computed row y and column x, writes the value, and picks the
        /// sprite by type: Big gets the blue circle, Small the red circle, Odd the blue box and
        /// Even the red box.
        /// </summary>
        private void SetData(GameObject[,] CurPos, UIData data)
        {
            CurPos[data.y, data.x].SetActive(true);
            CurPos[data.y, data.x].GetComponentInChildren<Text>().text = data.value + "";
            if (data.type == KuangKuangType.Big)
            {
                CurPos[data.y, data.x].GetComponentInChildren<Image>().sprite = mQuanQuanBlue;
            }
            else if (data.type == KuangKuangType.Small)
            {
                CurPos[data.y, data.x].GetComponentInChildren<Image>().sprite = mQuanQuanRed;
            }
            else if (data.type == KuangKuangType.Odd)
            {
                CurPos[data.y, data.x].GetComponentInChildren<Image>().sprite = mKuangKuangBlue;
            }
            else
            {
                CurPos[data.y, data.x].GetComponentInChildren<Image>().sprite = mKuangKuangRed;
            }
        }

        /// <summary>
        /// Draws server-supplied history: clears both grids, then for a non-null RoadMapData places
        /// each bow entry and each box entry at the row and column it carries, bypassing Judge.
        /// Passing null just leaves everything cleared.
        /// </summary>
        public void ShowRoadMap(object roadMap)
        {
            ClearKuangKuang();
            ClearQuanQuan();
            RoadMapData packet = new RoadMapData();
            if (roadMap == null)
            {
                return;
            }

            packet = (RoadMapData)roadMap;
            foreach (SICBOProto.historyBall his in packet.bow)
            {
                mKuangKuang[his.row, his.column].SetActive(true);
                mKuangKuangV[his.row, his.column].SetActive(true);
                if (his.ball % 2 == 0)
                {
                    mKuangKuang[his.row, his.column].GetComponentInChildren<Image>().sprite = mKuangKuangBlue;
                    mKuangKuangV[his.row, his.column].GetComponentInChildren<Image>().sprite = mKuangKuangBlue;
                }
                else
                {
                    mKuangKuang[his.row, his.column].GetComponentInChildren<Image>().sprite = mKuangKuangRed;
                    mKuangKuangV[his.row, his.column].GetComponentInChildren<Image>().sprite = mKuangKuangRed;
                }

                mKuangKuang[his.row, his.column].GetComponentInChildren<Text>().text = his.ball + "";
                mKuangKuangV[his.row, his.column].GetComponentInChildren<Text>().text = his.ball + "";
            }

            foreach (SICBOProto.historyBall his in packet.box)
            {
                mQuanQuan[his.row, his.column].SetActive(true);
                mQuanQuanV[his.row, his.column].SetActive(true);
                if (his.ball < 11)
                {
                    mQuanQuan[his.row, his.column].GetComponentInChildren<Image>().sprite = mQuanQuanRed;
                    mQuanQuanV[his.row, his.column].GetComponentInChildren<Image>().sprite = mQuanQuanRed;
                }
                else
                {
                    mQuanQuan[his.row, his.column].GetComponentInChildren<Image>().sprite = mQuanQuanBlue;
                    mQuanQuanV[his.row, his.column].GetComponentInChildren<Image>().sprite = mQuanQuanBlue;
                }

                mQuanQuan[his.row, his.column].GetComponentInChildren<Text>().text = his.ball + "";
                mQuanQuanV[his.row, his.column].GetComponentInChildren<Text>().text = his.ball + "";
            }
        }

        /// <summary>
        /// Binds the cells column by column: child k of each root becomes row k % 6, column k / 6,
        /// so child 7 is row 1, column 1. Each root needs at least 96 children, and all cells start
        /// hidden. Must run before ShowRoadMap receives data.
        /// </summary>
        public void Init()
        {
            int num = 0;
            for (int i = 0; i < 16; i++)
            for (int j = 0; j < 6; j++)
            {
                mKuangKuang[j, i] = mKuangkuangRoot.transform.GetChild(num).gameObject;
                mKuangKuangV[j, i] = mKuangkuangRootV.transform.GetChild(num).gameObject;
                mKuangKuang[j, i].SetActive(false);
                mKuangKuangV[j, i].SetActive(false);
                num++;
            }

            int num1 = 0;
            for (int i = 0; i < 16; i++)
            for (int j = 0; j < 6; j++)
            {
                mQuanQuan[j, i] = mQuanQuanRoot.transform.GetChild(num1).gameObject;
                mQuanQuanV[j, i] = mQuanQuanRootV.transform.GetChild(num1).gameObject;
                mQuanQuan[j, i].SetActive(false);
                mQuanQuanV[j, i].SetActive(false);
                num1++;
            }
        }

        /// <summary>
        /// Same steps as Open.
        /// </summary>
        internal bool bauq(bool isnew)
        {
            if (isnew && this.gameObject.activeSelf)
            {
                return false;
            }

            m_history.SetActive(false);
            m_rule.SetActive(false);
            m_payment.SetActive(false);
            this.gameObject.SetActive(true);
            m_close.onClick.AddListener(OnClickClose);
            return true;
        }

        /// <summary>
        /// Same steps as Init.
        /// </summary>
        public void baup()
        {
            int num = 0;
            for (int i = 0; i < 16; i++)
            for (int j = 0; j < 6; j++)
            {
                mKuangKuang[j, i] = mKuangkuangRoot.transform.GetChild(num).gameObject;
                mKuangKuangV[j, i] = mKuangkuangRootV.transform.GetChild(num).gameObject;
                mKuangKuang[j, i].SetActive(false);
                mKuangKuangV[j, i].SetActive(false);
                num++;
            }

            int num1 = 0;
            for (int i = 0; i < 16; i++)
            for (int j = 0; j < 6; j++)
            {
                mQuanQuan[j, i] = mQuanQuanRoot.transform.GetChild(num1).gameObject;
                mQuanQuanV[j, i] = mQuanQuanRootV.transform.GetChild(num1).gameObject;
                mQuanQuan[j, i].SetActive(false);
                mQuanQuanV[j, i].SetActive(false);
                num1++;
            }
        }
    }
}
