// Stands in for the WebSocket plugin class that the Unity client called (ctor from Uri, Connect coroutine, Send/SendString,
// Recv/RecvString polled each frame, Close, error): a thin hand-on to .NET's System.Net.WebSockets.ClientWebSocket.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class WebSocket
{
    private readonly Uri mUrl;
    private readonly ClientWebSocket mSocket = new ClientWebSocket();
    private readonly ConcurrentQueue<byte[]> mMessages = new ConcurrentQueue<byte[]>();
    private readonly object mSendLock = new object();
    private volatile string mError;
    private volatile bool mClosed;

    public WebSocket(Uri url)
    {
        mUrl = url;
    }

    // null while all is well; the connect failure or the drop otherwise
    public string error
    {
        get { return mError; }
    }

    public IEnumerator Connect()
    {
        Task connecting = mSocket.ConnectAsync(mUrl, CancellationToken.None);
        while (!connecting.IsCompleted)
        {
            yield return null;
        }
        if (connecting.IsFaulted || connecting.IsCanceled)
        {
            mError = connecting.Exception != null ? connecting.Exception.GetBaseException().Message : "connect canceled";
            yield break;
        }
        Task.Run(ReceiveLoop);
    }

    private async Task ReceiveLoop()
    {
        byte[] buffer = new byte[64 * 1024];
        MemoryStream frame = new MemoryStream();
        try
        {
            while (!mClosed)
            {
                WebSocketReceiveResult result = await mSocket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    if (!mClosed) mError = "connection closed by the server";
                    return;
                }
                frame.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    mMessages.Enqueue(frame.ToArray());
                    frame.SetLength(0);
                }
            }
        }
        catch (Exception ex)
        {
            if (!mClosed) mError = ex.GetBaseException().Message;
        }
    }

    private void SendFrame(byte[] data, WebSocketMessageType type)
    {
        try
        {
            lock (mSendLock)
            {
                mSocket.SendAsync(new ArraySegment<byte>(data), type, true, CancellationToken.None).GetAwaiter().GetResult();
            }
        }
        catch (Exception ex)
        {
            mError = ex.GetBaseException().Message;
        }
    }

    public void Send(byte[] buffer)
    {
        SendFrame(buffer, WebSocketMessageType.Binary);
    }

    public void SendString(string str)
    {
        SendFrame(Encoding.UTF8.GetBytes(str), WebSocketMessageType.Text);
    }

    // the next received frame, or null when none is waiting
    public byte[] Recv()
    {
        byte[] data;
        return mMessages.TryDequeue(out data) ? data : null;
    }

    public string RecvString()
    {
        byte[] data = Recv();
        return data == null ? null : Encoding.UTF8.GetString(data);
    }

    public void Close()
    {
        mClosed = true;
        // a closing handshake, so what was sent before the close reaches the server (an abort could drop it)
        try
        {
            mSocket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None).Wait(500);
        }
        catch (Exception)
        {
        }
        mSocket.Dispose();
    }
}
