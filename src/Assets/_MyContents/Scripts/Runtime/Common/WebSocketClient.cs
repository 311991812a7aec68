/// <summary>
/// Wraps one WebSocket in static state and reports its activity through events. Connect closes any
/// earlier socket, opens a new one and runs ConnectRoutine as a coroutine, which raises
/// ConnectResult with the socket's error text. Received data is not pushed to the caller: RecvAll
/// must be called repeatedly to drain queued messages to BytesReceived or StringReceived. Send and
/// RecvAll close and clear the socket and raise Error when the socket reports an error.
/// </summary>
public static class WebSocketClient {
    public delegate void OnConnectCallback(string t);

    public delegate void OnRecvBytesCallback(byte[] t);
	
    public delegate void OnRecvStringCallback(string t);

    public delegate void OnErrorCallback(string t);

    public static event OnConnectCallback ConnectResult = null;

    public static event OnRecvBytesCallback BytesReceived;

    public static event OnRecvStringCallback StringReceived;

    public static event OnErrorCallback Error;

    private static WebSocket _socket;

    /// <summary>
    /// Set for each connection; decides whether RecvAll reads bytes or strings.
    /// </summary>
    private static bool isBytes;

    public static void Connect(string url, bool bytes) {
        Close();
        isBytes = bytes;
        _socket = new WebSocket(new System.Uri(url));
        Coroutiner.StartRoutine(ConnectRoutine(_socket));
    }

    private static System.Collections.IEnumerator ConnectRoutine(WebSocket socket) {
        yield return socket.Connect();
        // A newer Connect has replaced this socket, so this stale routine ends without reporting.
        if (socket != _socket) {
            yield break;
        }
        string error_ = socket.error;
        // On a connection error the socket is closed and cleared, and ConnectResult still receives
        // the error text.
        if (error_ != null && error_.Length > 0) {
            Close();
        }
        if (null != ConnectResult) {
            ConnectResult(error_);
        }
    }

    public static void Send(string text) {
        // Requires a live socket from Connect; after Close or an earlier error, _socket is null.
        if (_socket.error != null && _socket.error.Length > 0 )
        {
            string error_ = _socket.error;
            _socket.Close();
            _socket = null;
            if (null != Error) {
                Error(error_);
            }
        }else 
        {
            _socket.SendString(text);
        }
    }
	
	public static void Send(byte[] bytes) {
        if (_socket.error != null && _socket.error.Length > 0 )
        {
            string error_ = _socket.error;
            _socket.Close();
            _socket = null;
            if (null != Error) {
                Error(error_);
            }
        }else 
        {
            _socket.Send(bytes);
        }
    }
	
    public static void RecvAll() {
        if ((object)_socket == null)
        {
            return;
        }
        if (_socket.error != null && _socket.error.Length > 0 )
        {
            string error_ = _socket.error;
            _socket.Close();
            _socket = null;
            if (null != Error) {
                Error(error_);
            }
        }else 
        {
			// Reads until the queue returns null, so one call delivers every message received
			// since the previous call.
			while (true)
			{
				if(isBytes)
				{
					// byte 응답
					byte[] ss = _socket.Recv();
					if (ss == null)
					   break;
					if(null != BytesReceived)
					{
						BytesReceived(ss);
					}
				}else 
				{
					// string 응답
					string ss = _socket.RecvString();
					if (ss == null)
					   break;
					if(null != StringReceived)
					{
						StringReceived(ss);
					}
				}
			}
        }
    }

    public static void Close() {
        if ((object)_socket != null) {
            _socket.Close();
        }
        _socket = null;
    }
}
