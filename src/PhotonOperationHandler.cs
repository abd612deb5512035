using ExitGames.Client.Photon;

/// <summary>
/// 오퍼레이션 응답 핸들러의 기반. ViewController.OperationHandlers에 명령 이름으로 등록되고,
/// 그 이름을 실은 응답이 오면 OnHandleResponse가 호출된다.
/// </summary>
public abstract class PhotonOperationHandler
{
    protected PhotonOperationHandler()
    {
    }

    protected PhotonOperationHandler(ViewController controller)
    {
        Controller = controller;
    }

    /// <summary>
    /// 이 핸들러를 만든 컨트롤러 (GameUIController용 핸들러는 null).
    /// </summary>
    protected ViewController Controller { get; private set; }

    public abstract byte Code { get; }

    public virtual int? SubCode
    {
        get { return null; }
    }

    public abstract void OnHandleResponse(OperationResponse response);
}
