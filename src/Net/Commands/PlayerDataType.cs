namespace RBR.Net.Commands
{
	/// <summary>
	/// PlayFab user data keys (ToString()).
	/// </summary>
	public enum PlayerDataType
	{
		EquippedBodyType,
		EquippedHeadType
	}
}
