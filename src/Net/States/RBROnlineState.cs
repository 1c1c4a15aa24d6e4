namespace RBR.Net.States
{
	/// <summary>
	/// Connected to Photon's master server: lobby and room commands can run.
	/// </summary>
	public sealed class RBROnlineState : RBRState
	{
	}
}
