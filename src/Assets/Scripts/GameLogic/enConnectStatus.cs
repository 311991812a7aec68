// The state of the connection to the game server (Network.GetConnectState).
public enum enConnectStatus
{
	enConnectStatus_DisConnected,
	enConnectStatus_Connecting,
	enConnectStatus_Connected,
}
