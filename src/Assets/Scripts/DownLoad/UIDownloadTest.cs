/*
 * Drives a progress-bar page and a self-update flow, and also holds standalone helpers. On start
 * it reads the full width of each bar image, then shows a fixed 55% downloading state through
 * SetDownloadProgress. That method sizes or fills each bar and writes the percentage and title
 * texts. A message-box callback either starts the DownloadNewVersion coroutine or quits.
 * InstallNewVersion passes an APK in persistent storage to the Android package installer through
 * JNI, and shows an error box that quits the app if any step throws. The helpers work on int
 * arrays, digit strings, jagged matrices and the nested ListNode, and share no state with the UI
 * members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class UIDownloadTest : MonoBehaviour
{
    public UIDownloadTest() { }

    /// <summary>
    /// Bars and texts come in plain and V-suffixed pairs that SetDownloadProgress updates together.
    /// Any of them may be left unassigned, because every use is null-checked.
    /// </summary>
    [SerializeField]
    private Image mDownloadImage = null;
    [SerializeField]
    private Image mDownloadImageV = null;
    [SerializeField]
    private Text mDownloadText = null;
    [SerializeField]
    private Text mDownloadTextV = null;
    [SerializeField]
    private Text mDownloadingInfoText = null;
    [SerializeField]
    private Text mDownloadingInfoTextV = null;

    private int GameCount = 2;
    private int CurGameIndex = 0;

    /// <summary>
    /// These hold the full width of each bar, captured in Start before any progress is applied. A
    /// Sliced bar is resized to this width times the progress, so the width must be read while the
    /// bar is still at full size.
    /// </summary>
    private float m_fProgressWidth = 0f;
    private float m_fProgressWidthV = 0f;

    private bool IsLoading;
    private bool IsOneLoad;
    void Start()
    {
        Debug.Log("down load page ");
        
        if (mDownloadImage != null)
        {
            m_fProgressWidth = mDownloadImage.rectTransform.sizeDelta.x;
        }

        if (mDownloadImageV != null)
        {
            m_fProgressWidthV = mDownloadImageV.rectTransform.sizeDelta.x;
        }

        // This shows 55% with the DOWNLOADING title. With a Sliced bar 300 units wide, the bar
        // becomes 165 units wide.
        SetDownloadProgress(0.55f, true);

        Test();
    }

    private DownloadProgressMessage DownloadProgress = null;

    List<string> s_gameNameFormZipLst = null;

    void Test()
    {
    }

    /// <summary>
    /// The message box page is closed first. OK then starts the download coroutine and CANCEL
    /// quits; any other result only closes the box.
    /// </summary>
    void OnUpdateMessageBoxResult(MessageBoxResult result)
    {
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
        switch (result)
        {
            case MessageBoxResult.OK:
                StartCoroutine(DownloadNewVersion());
                break;
            case MessageBoxResult.CANCEL:
                Application.Quit();
                break;
        }
    }

    /// <summary>
    /// Quits no matter which button was pressed; the install error box uses it as its callback.
    /// </summary>
    static void OnQuitMessageBoxResult(MessageBoxResult result)
    {
        Application.Quit();
    }

    void InstallNewVersion()
    {
        // The APK is expected under this fixed name in persistent storage, and the path is wrapped
        // in a java.io.File below.
        string apkPath = Application.persistentDataPath + "/newVersion.apk";
        try
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject context = activity.Call<AndroidJavaObject>("getApplicationContext");
            string packageName = context.Call<string>("getPackageName");
            // getUriForFile is given the package name with .fileprovider appended, so the app must
            // register a FileProvider with exactly that authority.
            string authority = packageName + ".fileprovider";

            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            string actionView = intentClass.GetStatic<string>("ACTION_VIEW");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", actionView);
            int flagNewTask = intentClass.GetStatic<int>("FLAG_ACTIVITY_NEW_TASK");
            int flagGrantRead = intentClass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION");
            AndroidJavaObject apkFile = new AndroidJavaObject("java.io.File", apkPath);
            AndroidJavaObject apkUri = null;

            AndroidJavaClass buildVersion = new AndroidJavaClass("android.os.Build$VERSION");
            int sdkVersion = buildVersion.GetStatic<int>("SDK_INT");
            Debug.Log("sdk value is " + sdkVersion);

            if (sdkVersion >= 24)
            {
                AndroidJavaClass fileProvider = new AndroidJavaClass("android.support.v4.content.FileProvider");
                apkUri = fileProvider.CallStatic<AndroidJavaObject>("getUriForFile", context, authority, apkFile);
                intent.Call<AndroidJavaObject>("setDataAndType", apkUri, "application/vnd.android.package-archive");
                intent.Call<AndroidJavaObject>("addFlags", flagNewTask);
                intent.Call<AndroidJavaObject>("addFlags", flagGrantRead);
                Debug.Log("运行的大于24");
            }
            else
            {
                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                apkUri = uriClass.CallStatic<AndroidJavaObject>("fromFile", apkFile);
                intent.Call<AndroidJavaObject>("setDataAndType", apkUri, "application/vnd.android.package-archive");
                intent.Call<AndroidJavaObject>("addFlags", flagNewTask);
                // Sends the intent straight to the stock package installer activity. Data and type
                // are set again after this call.
                intent.Call<AndroidJavaObject>("setClassName", "com.android.packageinstaller", "com.android.packageinstaller.PackageInstallerActivity");
                intent.Call<AndroidJavaObject>("setDataAndType", apkUri, "application/vnd.android.package-archive");
                Debug.Log("运行的小于24");
            }

            // The app quits right after the installer is launched. If startActivity or any earlier
            // JNI call throws, control moves to the catch and the app stays open until the error
            // box is dismissed.
            context.Call("startActivity", intent);
            Application.Quit();
        }
        catch (Exception e)
        {
            // When OpenPage returns no object, no box is shown and the app does not quit.
            GameObject messageBoxObject = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
            if (messageBoxObject)
            {
                UIMessageBoxPage messageBox = messageBoxObject.GetComponent<UIMessageBoxPage>();
                messageBox.Init(MessageBoxType.enMessageBoxType_OK, "DOWNLOAD ERROR", e.Message, OnQuitMessageBoxResult);
            }
        }
    }

    /// <summary>
    /// 进度条动态显示
    /// </summary>
    void SetDownloadProgress(float progress ,bool isDownloading)
    {
        // Clamping keeps the bars in range: 1.3 becomes 1 and -0.2 becomes 0.
        progress = Mathf.Clamp01(progress);

        if (mDownloadImage != null)
        {
            // A Sliced bar changes width from the stored full width, and a Filled bar uses
            // fillAmount. Image types other than these two are left untouched.
            if (mDownloadImage.type == Image.Type.Sliced)
            {
                mDownloadImage.rectTransform.sizeDelta = new Vector2(m_fProgressWidth * progress, mDownloadImage.rectTransform.sizeDelta.y);
            }
            else if (mDownloadImage.type == Image.Type.Filled)
            {

                mDownloadImage.fillAmount = progress;
            }
        }

        if (mDownloadImageV != null)
        {
            if (mDownloadImageV.type == Image.Type.Sliced)
            {
                mDownloadImageV.rectTransform.sizeDelta = new Vector2(m_fProgressWidthV * progress, mDownloadImageV.rectTransform.sizeDelta.y);
            }
            else if (mDownloadImageV.type == Image.Type.Filled)
            {

                mDownloadImageV.fillAmount = progress;
            }
        }

        // The title depends only on isDownloading and is shared by every text written below.
        string strlLoginTitle = isDownloading ? "DOWNLOADING... " : "LOADING... ";

        if (mDownloadText != null)
        {
            // This handles one Text wired as both the percentage text and the info text. It gets
            // the title and percentage together, for example DOWNLOADING... 55%. The early return
            // keeps the info-text writes below from overwriting it with the title alone, so the V
            // info text is not updated in this case.
            if (mDownloadingInfoText != null && mDownloadText == mDownloadingInfoText)
            {
                mDownloadText.text = strlLoginTitle + ((int)(progress * 100)).ToString() + "%";
                
                if (mDownloadTextV != null)
                {
                    mDownloadTextV.text = strlLoginTitle + ((int)(progress * 100)).ToString() + "%";
                }
                return;
            }
            else
            {
                // The int cast truncates, so 0.999 shows 99% and only exactly 1 shows 100%.
                mDownloadText.text = ((int)(progress * 100)).ToString() + "%";

                if (mDownloadTextV != null)
                {
                    mDownloadTextV.text = ((int)(progress * 100)).ToString() + "%";
                }

            }
        }



        // The info texts get the title only; the percentage goes to the separate texts above.
        if (mDownloadingInfoText != null)
        {
            mDownloadingInfoText.text = strlLoginTitle;
        }

        if (mDownloadingInfoTextV != null)
        {
            mDownloadingInfoTextV.text = strlLoginTitle;
        }

    }

    /// <summary>
    /// Clears the serialized references when the component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        mDownloadImage = null;
        mDownloadImageV = null;

        mDownloadText = null;
        mDownloadTextV = null;

        mDownloadingInfoText = null;
        mDownloadingInfoTextV = null;

    }

    #region useName
    /// <summary>
    /// A null array returns 0, and a single element returns itself. Otherwise a running maximum is
    /// seeded with the first element and compared against every element; an empty array makes
    /// nums[0] throw.
    /// </summary>
    public int GetMaxValue(int[] nums)
    {
        if (nums == null)
        {
            return 0;
        }
        if (nums.Length == 1)
        {
            return nums[0];
        }
        int res = nums[0];
        for (int i = 0; i < nums.Length; i++)
        {
            res = Math.Max(res, nums[i]);
        }
        return res;
    }
    /// <summary>
    /// Counts the nodes and finds the tail, then reduces steps modulo the count. It walks to the
    /// node just before the new head, links the old tail to the old head and cuts after that node.
    /// For 1-2-3-4-5 with steps 2, count is 5 and the walk stops at 3, giving 4-5-1-2-3; steps 7
    /// gives the same result.
    /// </summary>
    public UIDownloadTest.ListNode RotateListRight(UIDownloadTest.ListNode head, int steps)
    {
        if (head == null)
        {
            return null;
        }
        if (head.next == null || steps == 0)
        {
            return head;
        }
        int count = 1;
        UIDownloadTest.ListNode node = head;
        UIDownloadTest.ListNode tail = null;
        // Starts at count 1 and advances before checking, which works because the guard above
        // ensures head.next exists. The loop ends with tail on the last node.
        while (true)
        {
            count++;
            node = node.next;
            if (node.next == null)
            {
                tail = node;
                break;
            }
        }
        steps %= count;
        node = head;
        // For negative steps the modulo stays negative, and the walk wraps to head. With steps -1
        // on 1-2-3-4-5, the bound is 5: the walk reaches 5 and wraps to 1, giving 2-3-4-5-1, which
        // is a rotation one place to the left.
        if (steps != 0)
        {
            for (int i = 0; i < count - steps - 1; i++)
            {
                if (node.next == null)
                {
                    node = head;
                }
                else
                {
                    node = node.next;
                }
            }
            tail.next = head;
            head = node.next;
            node.next = null;
        }
        return head;
    }
    /// <summary>
    /// Uses Kadane's method. tmp is the best sum of a run ending at i, either extending the
    /// previous run or restarting at nums[i], and res keeps the best tmp seen. For
    /// -2,1,-3,4,-1,2,1,-5,4, tmp goes -2,1,-2,4,3,5,6,1,5 and the result is 6.
    /// </summary>
    public int GetMaxSubArraySum(int[] nums)
    {
        if (nums == null)
        {
            return 0;
        }
        if (nums.Length == 1)
        {
            return nums[0];
        }
        int res = nums[0];
        int tmp = nums[0];
        for (int i = 1; i < nums.Length; i++)
        {
            tmp = Math.Max(nums[i], tmp + nums[i]);
            res = Math.Max(res, tmp);
        }
        return res;
    }
    /// <summary>
    /// Uses the same recurrence without the null and single-element guards. A one-element array
    /// returns that element because the loop never runs.
    /// </summary>
    public int GetMaxSubArraySumFast(int[] nums)
    {
        int res = nums[0];
        int tmp = nums[0];
        for (int i = 1; i < nums.Length; i++)
        {
            tmp = Math.Max(tmp + nums[i], nums[i]);
            res = Math.Max(res, tmp);
        }
        return res;
    }
    /// <summary>
    /// Does schoolbook multiplication of decimal digit strings. The longer string becomes first,
    /// and the product digit of second[i] and first[i2] is added at slot i+i2+1, with the carry
    /// moving left. For 12 times 34, digits end as 0,4,0,8 and the result is 408; if either string
    /// is empty, the result is empty.
    /// </summary>
    public string MultiplyNumbers(string first, string second)
    {
        if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second))
        {
            return string.Empty;
        }
        if (first.Length < second.Length)
        {
            string tmp = first;
            first = second;
            second = tmp;
        }
        int[] digits = new int[second.Length + first.Length];
        int carry = 0;
        int digit = 0;
        for (int i = second.Length - 1; i > -1; i--)
        {
            // Subtracting 48, the character code of '0', turns a digit character into its value.
            // Non-digit characters are not rejected.
            int multiplier = second[i] - 48;
            carry = 0;
            for (int i2 = first.Length - 1; i2 > -1; i2--)
            {
                digit = (first[i2] - 48) * multiplier + carry;
                carry = digit / 10;
                digit %= 10;
                // When the added digit pushes a slot past 9, the excess joins the carry so the
                // slot holds a single digit. For 12 times 34, slot 2 holds 4, receives 6 and
                // becomes 0 with carry 1.
                digits[i2 + i + 1] = digits[i2 + i + 1] + digit;
                if (digits[i2 + i + 1] > 9)
                {
                    carry += digits[i2 + i + 1] / 10;
                    digits[i2 + i + 1] = digits[i2 + i + 1] % 10;
                }
            }
            // The carry left after a full row goes into slot i, the position just left of the
            // row's highest digit.
            if (carry != 0)
            {
                digits[i] = digits[i] + carry;
            }
        }
        string res = string.Empty;
        for (int i3 = 0; i3 < digits.Length; i3++)
        {
            // Leading zero slots are skipped, but the last slot is always kept, so 0 times 5 gives
            // 0 and not an empty string.
            if (digits[i3] == 0 && res == string.Empty && i3 + 1 != digits.Length)
            {
                continue;
            }
            res = res + digits[i3];
        }
        return res;
    }
    /// <summary>
    /// Returns the first position of target, or -1 when it is absent or the array is null.
    /// </summary>
    public int GetIndex(int[] nums, int target)
    {
        if (nums == null)
        {
            return -1;
        }
        return Array.IndexOf(nums, target);
    }
    /// <summary>
    /// index is the ring depth. Each pass reads the top row left to right, the right column
    /// downward, the bottom row right to left and the left column upward. The column count comes
    /// from row 0, so the rows are expected to be the same length.
    /// </summary>
    public IList<int> GetSpiralOrder(int[][] matrix)
    {
        if (matrix == null || matrix.Length == 0)
        {
            return new int[0];
        }
        int rows = matrix.Length;
        int cols = matrix[0].Length;
        int[] array = new int[cols * rows];
        int index = 0;
        int c = 0;
        // The c < array.Length checks stop a ring that is a single row or column from being read
        // twice. For 1,2,3 / 4,5,6 / 7,8,9, ring 0 gives 1,2,3,6,9,8,7,4 and ring 1 adds 5.
        while (c < array.Length)
        {
            // Despite its name, the row variable walks column indices of the top row; col walks
            // row indices of the right column.
            for (int row = index; row < cols - index && c < array.Length; row++)
            {
                array[c++] = matrix[index][row];
            }
            for (int col = index + 1; col < rows - index && c < array.Length; col++)
            {
                array[c++] = matrix[col][cols - index - 1];
            }
            for (int row2 = cols - index - 2; row2 >= index && c < array.Length; row2--)
            {
                array[c++] = matrix[rows - index - 1][row2];
            }
            for (int col2 = rows - index - 2; col2 >= index + 1 && c < array.Length; col2--)
            {
                array[c++] = matrix[col2][index];
            }
            index++;
        }
        return array;
    }
    /// <summary>
    /// If the target is at least the first element, the scan moves forward and stops at the first
    /// element not below target. Otherwise, if it is at most the last element, the scan moves
    /// backward and stops at the first element not above target. In both cases the stop position
    /// counts only on an exact match. In 1,3,5,7, target 5 returns 2 and target 4 stops at 5 and
    /// returns -1.
    /// </summary>
    public int GetSortedIndex(int[] nums, int target)
    {
        if (nums == null || nums.Length == 0)
        {
            return -1;
        }
        if (target >= nums[0])
        {
            for (int i = 0; i < nums.Length; i++)
            {
                if (target <= nums[i])
                {
                    if (target == nums[i])
                    {
                        return i;
                    }
                    return -1;
                }
            }
        }
        else if (target <= nums[nums.Length - 1])
        {
            for (int i2 = nums.Length - 1; i2 >= 0; i2--)
            {
                if (target >= nums[i2])
                {
                    if (target == nums[i2])
                    {
                        return i2;
                    }
                    return -1;
                }
            }
        }
        return -1;
    }
    public int Compute(int first, int second)
    {
        int res = 0;
        return res;
    }
    /// <summary>
    /// Returns the first position of target, or -1 when it is absent or the array is null, just as
    /// GetIndex does.
    /// </summary>
    public int FindIndex(int[] nums, int target)
    {
        if (nums == null)
        {
            return -1;
        }
        return Array.IndexOf(nums, target);
    }
    /// <summary>
    /// Follows the same counting, modulo and relinking steps as RotateListRight, including the wrap
    /// for negative steps.
    /// </summary>
    public UIDownloadTest.ListNode RotateList(UIDownloadTest.ListNode head, int steps)
    {
        if (head == null)
        {
            return null;
        }
        if (head.next == null || steps == 0)
        {
            return head;
        }
        int count = 1;
        UIDownloadTest.ListNode node = head;
        UIDownloadTest.ListNode tail = null;
        while (true)
        {
            count++;
            node = node.next;
            if (node.next == null)
            {
                tail = node;
                break;
            }
        }
        steps %= count;
        node = head;
        if (steps != 0)
        {
            for (int i = 0; i < count - steps - 1; i++)
            {
                if (node.next == null)
                {
                    node = head;
                }
                else
                {
                    node = node.next;
                }
            }
            tail.next = head;
            head = node.next;
            node.next = null;
        }
        return head;
    }
    /// <summary>
    /// Follows the same running-maximum steps as GetMaxValue, with 0 for a null array.
    /// </summary>
    public int FindMaxValue(int[] nums)
    {
        if (nums == null)
        {
            return 0;
        }
        if (nums.Length == 1)
        {
            return nums[0];
        }
        int res = nums[0];
        for (int i = 0; i < nums.Length; i++)
        {
            res = Math.Max(res, nums[i]);
        }
        return res;
    }
    /// <summary>
    /// Runs the same forward or backward scan as GetSortedIndex, and counts only an exact match.
    /// </summary>
    public int FindSortedIndex(int[] nums, int target)
    {
        if (nums == null || nums.Length == 0)
        {
            return -1;
        }
        if (target >= nums[0])
        {
            for (int i = 0; i < nums.Length; i++)
            {
                if (target <= nums[i])
                {
                    if (target == nums[i])
                    {
                        return i;
                    }
                    return -1;
                }
            }
        }
        else if (target <= nums[nums.Length - 1])
        {
            for (int i2 = nums.Length - 1; i2 >= 0; i2--)
            {
                if (target >= nums[i2])
                {
                    if (target == nums[i2])
                    {
                        return i2;
                    }
                    return -1;
                }
            }
        }
        return -1;
    }
    /// <summary>
    /// Kadane's recurrence with a null guard that returns 0. A one-element array returns its
    /// element because the loop is skipped.
    /// </summary>
    public int GetMaxSubArraySumSafe(int[] nums)
    {
        if (nums == null)
        {
            return 0;
        }
        int res = nums[0];
        int tmp = nums[0];
        for (int i = 1; i < nums.Length; i++)
        {
            tmp = Math.Max(nums[i], tmp + nums[i]);
            res = Math.Max(res, tmp);
        }
        return res;
    }
    /// <summary>
    /// Kadane's recurrence with the same null and single-element guards as GetMaxSubArraySum.
    /// </summary>
    public int FindMaxSubArraySum(int[] nums)
    {
        if (nums == null)
        {
            return 0;
        }
        if (nums.Length == 1)
        {
            return nums[0];
        }
        int res = nums[0];
        int tmp = nums[0];
        for (int i = 1; i < nums.Length; i++)
        {
            tmp = Math.Max(nums[i], tmp + nums[i]);
            res = Math.Max(res, tmp);
        }
        return res;
    }
    /// <summary>
    /// Kadane's recurrence with a null guard; a single element falls through the empty loop.
    /// </summary>
    public int FindMaxSubArraySumSafe(int[] nums)
    {
        if (nums == null)
        {
            return 0;
        }
        int res = nums[0];
        int tmp = nums[0];
        for (int i = 1; i < nums.Length; i++)
        {
            tmp = Math.Max(nums[i], tmp + nums[i]);
            res = Math.Max(res, tmp);
        }
        return res;
    }
    /// <summary>
    /// Kadane's recurrence with no guards, the same as GetMaxSubArraySumFast.
    /// </summary>
    public int FindMaxSubArraySumFast(int[] nums)
    {
        int res = nums[0];
        int tmp = nums[0];
        for (int i = 1; i < nums.Length; i++)
        {
            tmp = Math.Max(tmp + nums[i], nums[i]);
            res = Math.Max(res, tmp);
        }
        return res;
    }
    /// <summary>
    /// Performs the same digit-slot multiplication as MultiplyNumbers. For 12 times 34, the slots
    /// end as 0,4,0,8 and the result is 408.
    /// </summary>
    public string MultiplyNumberStrings(string first, string second)
    {
        if (string.IsNullOrEmpty(first) || string.IsNullOrEmpty(second))
        {
            return string.Empty;
        }
        if (first.Length < second.Length)
        {
            string tmp = first;
            first = second;
            second = tmp;
        }
        int[] digits = new int[second.Length + first.Length];
        int carry = 0;
        int digit = 0;
        for (int i = second.Length - 1; i > -1; i--)
        {
            int multiplier = second[i] - 48;
            carry = 0;
            for (int i2 = first.Length - 1; i2 > -1; i2--)
            {
                digit = (first[i2] - 48) * multiplier + carry;
                carry = digit / 10;
                digit %= 10;
                digits[i2 + i + 1] = digits[i2 + i + 1] + digit;
                if (digits[i2 + i + 1] > 9)
                {
                    carry += digits[i2 + i + 1] / 10;
                    digits[i2 + i + 1] = digits[i2 + i + 1] % 10;
                }
            }
            if (carry != 0)
            {
                digits[i] = digits[i] + carry;
            }
        }
        string res = string.Empty;
        for (int i3 = 0; i3 < digits.Length; i3++)
        {
            if (digits[i3] == 0 && res == string.Empty && i3 + 1 != digits.Length)
            {
                continue;
            }
            res = res + digits[i3];
        }
        return res;
    }
    public int Calculate(int first, int second)
    {
        int res = 0;
        return res;
    }
    /// <summary>
    /// Reads the matrix in the same ring-by-ring spiral as GetSpiralOrder, with the same overlap
    /// checks.
    /// </summary>
    public IList<int> FindSpiralOrder(int[][] matrix)
    {
        if (matrix == null || matrix.Length == 0)
        {
            return new int[0];
        }
        int rows = matrix.Length;
        int cols = matrix[0].Length;
        int[] array = new int[cols * rows];
        int index = 0;
        int c = 0;
        while (c < array.Length)
        {
            for (int row = index; row < cols - index && c < array.Length; row++)
            {
                array[c++] = matrix[index][row];
            }
            for (int col = index + 1; col < rows - index && c < array.Length; col++)
            {
                array[c++] = matrix[col][cols - index - 1];
            }
            for (int row2 = cols - index - 2; row2 >= index && c < array.Length; row2--)
            {
                array[c++] = matrix[rows - index - 1][row2];
            }
            for (int col2 = rows - index - 2; col2 >= index + 1 && c < array.Length; col2--)
            {
                array[c++] = matrix[col2][index];
            }
            index++;
        }
        return array;
    }
    #endregion
    /// <summary>
    /// Walks the parameter, which is a local copy, so the caller's head is unchanged. For 1-2-3 the
    /// output is value is : 1 2 3 with a trailing space.
    /// </summary>
    public void LogList(UIDownloadTest.ListNode head)
    {
        string res = "value is : ";
        while (head != null)
        {
            res = res + head.Value + " ";
            head = head.next;
        }
        Debug.Log(res);
    }
    /// <summary>
    /// Builds and logs the same string as LogList.
    /// </summary>
    public void PrintList(UIDownloadTest.ListNode head)
    {
        string res = "value is : ";
        while (head != null)
        {
            res = res + head.Value + " ";
            head = head.next;
        }
        Debug.Log(res);
    }

    /// <summary>
    /// next starts as null, so a newly built node is a one-node list and counts as its own tail.
    /// </summary>
    public class ListNode
    {
        public int Value;
        public UIDownloadTest.ListNode next;

        public ListNode(int value)
        {
            this.Value = value;
        }

        ~ListNode()
        {
            next = null;
        }
    }
}
