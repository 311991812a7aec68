using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
// 提示框
namespace Game6
{
    public class UIGame6TishiPage : UIGame6DialogBase
    {
        [SerializeField] private Button mCloseButton;
        [SerializeField] private Button mOkButton;
        [SerializeField] public Button mSingleOkButton;
        [SerializeField] private Button mCancelButton;
        [SerializeField] private Text mTitleText;
        [SerializeField] private Text mContentText;

        public MessageBoxCallback mCallback;

        private void Start()
        {
            base.Start();
        }

        private void OnDestroy()
        {
            base.OnDestroy();
            mCloseButton = null;
            mOkButton = null;
            mSingleOkButton = null;
            mCancelButton = null;
            mTitleText = null;
            mContentText = null;
            mCallback = null;
        }

        private void OnEnable()
        {
            mCloseButton.onClick.AddListener(HandleCloseEvent);
            mOkButton.onClick.AddListener(HandleOkEvent);
            mSingleOkButton.onClick.AddListener(HandleSingleOkEvent);
            mCancelButton.onClick.AddListener(HandleCancelEvent);
        }

        private void HandleOkEvent()
        {
            // 按钮点击声
            SoundManager.GetInstance().PlaySoundEffect(LocalizedStringConfigIDs.COMMON_CLICK);

            if (mCallback != null)
            {
                mCallback.Invoke(MessageBoxCallRetType.OK);
            }
        }

        private void OnDisable()
        {
            mCloseButton.onClick.RemoveListener(HandleCloseEvent);
            mOkButton.onClick.RemoveListener(HandleOkEvent);
            mSingleOkButton.onClick.RemoveListener(HandleSingleOkEvent);
            mCancelButton.onClick.RemoveListener(HandleCancelEvent);
        }

        // 打开提示框
        public void OpenMessageBox(MessageBoxType type, string title, string content, MessageBoxCallback callback)
        {
            mCallback = callback;
            mTitleText.text = title;
            mContentText.text = content;

            if (type == MessageBoxType.enMessageBoxType_OK)
            {
                mOkButton.gameObject.SetActive(false);
                mCancelButton.gameObject.SetActive(false);
                mSingleOkButton.gameObject.SetActive(true);
            }
            else if (type == MessageBoxType.enMessageBoxType_OK_CANCEL)
            {
                mOkButton.gameObject.SetActive(true);
                mCancelButton.gameObject.SetActive(true);
                mSingleOkButton.gameObject.SetActive(false);
            }
            else if (type == MessageBoxType.enMessageBoxType_OK_NO_CLOSE)
            {
                mOkButton.gameObject.SetActive(false);
                mCancelButton.gameObject.SetActive(false);
                mSingleOkButton.gameObject.SetActive(true);
                mCloseButton.gameObject.SetActive(false);
            }
        }

        private void HandleCancelEvent()
        {
            // 按钮点击声
            SoundManager.GetInstance().PlaySoundEffect(LocalizedStringConfigIDs.COMMON_CLICK);

            if (mCallback != null)
            {
                mCallback.Invoke(MessageBoxCallRetType.CANCEL);
            }
        }

        private void HandleSingleOkEvent()
        {
            // 按钮点击声
            SoundManager.GetInstance().PlaySoundEffect(LocalizedStringConfigIDs.COMMON_CLICK);

            if (mCallback != null)
            {
                mCallback.Invoke(MessageBoxCallRetType.OK);
            }
        }

        private void HandleCloseEvent()
        {
            // 按钮点击声
            SoundManager.GetInstance().PlaySoundEffect(LocalizedStringConfigIDs.COMMON_CLICK);

            UIManager.RemovePageByName(UIGame6Config.S_GAME6_TISHIPAGE);
        }
    }
}
