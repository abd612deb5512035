/// <summary>
/// A task entry's received mark: 1 received, 0 not yet (GameUIController.ResponseLastTaskInfo, GameUI's "== 0").
/// </summary>
public enum ReceiveStatus
{
    Received = 1,
}
