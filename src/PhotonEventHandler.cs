using ExitGames.Client.Photon;

/// <summary>
/// 서버 이벤트 핸들러의 기반. ViewController.EventSubCodeHandlers에 이벤트 이름(서브코드)으로 등록되고,
/// 그 이름을 실은 이벤트가 오면 OnHandleEvent가 호출된다.
/// </summary>
public abstract class PhotonEventHandler
{
    protected PhotonEventHandler()
    {
    }

    protected PhotonEventHandler(ViewController controller)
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

    public abstract void OnHandleEvent(EventData eventData);
}
