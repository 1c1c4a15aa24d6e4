/*
 * One player-data entry: the key type and its string value.
 */
using RBR.Net.Commands;

namespace RBR.UI
{
    public sealed class PlayFabPlayerDataItem
    {
	    public PlayerDataType DataType;
	    public string Value;
    }
}
