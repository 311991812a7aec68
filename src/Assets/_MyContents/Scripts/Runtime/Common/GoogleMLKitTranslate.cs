public static class GoogleMLKitTranslate {
    public delegate void OnDownloadSuccessCallback(string t);

    public delegate void OnTranslateBytesCallback(byte[] t);
	
    public delegate void OnTranslateSuccessCallback(string t);

    public delegate void OnDownloadFailCallback(string t);

    public static event OnDownloadSuccessCallback DownloadSuccess = null;

    public static event OnTranslateBytesCallback TranslateBytesSuccess;

    public static event OnTranslateSuccessCallback TranslateSuccess;

    public static event OnDownloadFailCallback DownloadFail;

    private static WebSocket _socket;

    private static bool isBytes;

    public static void Connect(string url, bool bytes) {
        DestroyPrefab();
        isBytes = bytes;
        _socket = new WebSocket(new System.Uri(url));
        v.Coroutiner.StartRoutine(ConnectRoutine(_socket));
    }

    private static System.Collections.IEnumerator ConnectRoutine(WebSocket socket) {
        yield return socket.Connect();
        if (socket != _socket) {
            yield break;
        }
        string error_ = socket.error;
        if (error_ != null && error_.Length > 0) {
            DestroyPrefab();
        }
        if (null != DownloadSuccess) {
            DownloadSuccess(error_);
        }
    }

    public static void RequestTranslate(string sourceText) {
        if (_socket.error != null && _socket.error.Length > 0 )
        {
            string error_ = _socket.error;
            _socket.Close();
            _socket = null;
            if (null != DownloadFail) {
                DownloadFail(error_);
            }
        }else 
        {
            _socket.SendString(sourceText);
        }
    }
	
	public static void RequestTranslate(byte[] sourceBytes) {
        if (_socket.error != null && _socket.error.Length > 0 )
        {
            string error_ = _socket.error;
            _socket.Close();
            _socket = null;
            if (null != DownloadFail) {
                DownloadFail(error_);
            }
        }else 
        {
            _socket.Send(sourceBytes);
        }
    }
	
    public static void ReadResponseAll() {
        if ((object)_socket == null)
        {
            return;
        }
        if (_socket.error != null && _socket.error.Length > 0 )
        {
            string error_ = _socket.error;
            _socket.Close();
            _socket = null;
            if (null != DownloadFail) {
                DownloadFail(error_);
            }
        }else 
        {
			while (true)
			{
				if(isBytes)
				{
					// byte 응답
					byte[] ss = _socket.Recv();
					if (ss == null)
					   break;
					if(null != TranslateBytesSuccess)
					{
						TranslateBytesSuccess(ss);
					}
				}else 
				{
					// string 응답
					string ss = _socket.RecvString();
					if (ss == null)
					   break;
					if(null != TranslateSuccess)
					{
						TranslateSuccess(ss);
					}
				}
			}
        }
    }

    public static void DestroyPrefab() {
        if ((object)_socket != null) {
            _socket.Close();
        }
        _socket = null;
    }
}
