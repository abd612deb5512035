/// <summary>
/// 서버가 알리는 시스템 채팅 종류 (Chat.ChatType). Constants.eChattingType 다음 번호를 쓴다.
/// </summary>
public enum ServerString
{
    ChatTypeSystemBossMonsterAppear = 8,
    ChatTypeSystemBossMonsterDefeat = 9,
}
