/*
 * Holds one chat message with its sender and target ids and nicknames, type codes and attached
 * PDChatItem entries; it has no behavior beyond its settable properties.
 */
using ClientCommon.PacketData;

/// <summary>
/// Game model: chat, with the members its users read.
/// </summary>
public class Chat
{
    public Chat()
    {
    }

    public int ChatColorType { get; set; }
    public PDChatItem[] ChatItemList { get; set; }
    public int ChatType { get; set; }
    public long DungeonInstanceId { get; set; }
    public int DungeonType { get; set; }
    public string Message { get; set; }
    public bool PartyAdvertisement { get; set; }
    public int SenderAccountHeroId { get; set; }
    public string SenderNicName { get; set; }
    public int TargetAccountHeroId { get; set; }
    public string TargetNicName { get; set; }
}
