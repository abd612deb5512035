using ExitGames.Client.Photon;

/// <summary>
/// 뷰의 컨트롤러. PhotonEngine이 받은 응답과 이벤트를 넘겨받는다.
/// </summary>
public interface IViewController
{
    View ControlledView { get; }

    bool IsConnected { get; }

    void OnOperationResponse(OperationResponse response);

    void OnEvent(EventData eventData);
}
