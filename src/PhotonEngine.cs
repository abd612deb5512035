/*
 * UseExistingOrCreateNewPhotonEngine must run before Instance is used, and Initialize then opens
 * the connection. Controllers register through AddController into a static list. Responses and
 * events are handed only to the last registered controller whose view still exists. Any status
 * change other than Connect asks the game UI to restart.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// 게임서버(Photon) 연결. 씬이 바뀌어도 남는 객체 하나가 피어를 가지고, 매 프레임 Service로 도착한 응답과
/// 이벤트를 살아 있는 컨트롤러(뷰가 파괴되지 않은 것 중 마지막에 만들어진 것)에 넘긴다.
/// </summary>
public class PhotonEngine : MonoBehaviour, IPhotonPeerListener
{
    /// <summary>
    /// Static, so it survives scene loads; entries leave only when LiveController prunes dead ones,
    /// and a controller added twice stays in the list twice.
    /// </summary>
    private static readonly List<IViewController> s_controllers = new List<IViewController>();

    public static PhotonEngine Instance { get; private set; }

    public PhotonPeer Peer { get; private set; }

    public string ServerAddress { get; set; }

    public string ApplicationName { get; set; }

    public PeerStateValue State
    {
        // Reports Disconnected before the first Initialize, when there is no peer yet.
        get { return Peer == null ? PeerStateValue.Disconnected : Peer.PeerState; }
    }

    public static void UseExistingOrCreateNewPhotonEngine(string serverAddress, string applicationName)
    {
        // Only the first call creates the object; later calls reuse it but still overwrite the
        // address and application name, which take effect at the next Initialize.
        if (Instance == null)
        {
            GameObject go = new GameObject("PhotonEngine");
            DontDestroyOnLoad(go);
            Instance = go.AddComponent<PhotonEngine>();
        }

        Instance.ServerAddress = serverAddress;
        Instance.ApplicationName = applicationName;
    }

    public static void AddController(IViewController controller)
    {
        s_controllers.Add(controller);
    }

    /// <summary>
    /// ServerAddress("host:port")로 새로 접속한다. 이전 연결은 끊는다.
    /// </summary>
    public void Initialize()
    {
        // Disconnects the old peer unless it is already disconnected; that peer is then replaced,
        // not reused.
        Disconnect();

        Peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
        // A false return is only logged; nothing retries here.
        if (!Peer.Connect(ServerAddress, ApplicationName))
        {
            Debug.LogError("PhotonEngine: cannot connect to " + ServerAddress);
        }
    }

    public void Disconnect()
    {
        if (Peer != null && Peer.PeerState != PeerStateValue.Disconnected)
        {
            Peer.Disconnect();
        }
    }

    public void SendOp(OperationRequest request, bool sendReliable, byte channelId, bool encrypt)
    {
        // An operation with no peer, or one refused by OpCustom, is logged, not thrown or queued.
        if (Peer == null || !Peer.OpCustom(request, sendReliable, channelId, encrypt))
        {
            Debug.LogError("PhotonEngine: operation " + request.OperationCode + " not sent (state " + State + ")");
        }
    }

    private void Update()
    {
        if (Peer != null)
        {
            // Service dispatches received data and sends queued commands, so without this
            // per-frame call no responses or events reach the listener methods below.
            Peer.Service();
        }
    }

    private void OnApplicationQuit()
    {
        Disconnect();
    }

    /// <summary>
    /// 파괴된 뷰의 컨트롤러를 지우고 마지막 컨트롤러를 돌려준다.
    /// </summary>
    private static IViewController LiveController()
    {
        // Prunes controllers whose ControlledView reads as null, which includes destroyed Unity
        // objects.
        s_controllers.RemoveAll(controller => controller.ControlledView == null);
        // For example, if A then B registered and B's view was destroyed, A receives the message;
        // with none left, messages are dropped.
        return s_controllers.Count == 0 ? null : s_controllers[s_controllers.Count - 1];
    }

    public void OnOperationResponse(OperationResponse operationResponse)
    {
        IViewController controller = LiveController();
        if (controller != null)
        {
            controller.OnOperationResponse(operationResponse);
        }
    }

    public void OnEvent(EventData eventData)
    {
        IViewController controller = LiveController();
        if (controller != null)
        {
            controller.OnEvent(eventData);
        }
    }

    /// <summary>
    /// 연결이 끊기면(접속 실패 포함) 게임 UI의 재접속 처리(ReStatrt("Disconnect"))를 부른다.
    /// </summary>
    public void OnStatusChanged(StatusCode statusCode)
    {
        Debug.Log("PhotonEngine: " + statusCode + " (" + ServerAddress + ")");

        // Every status other than Connect, including disconnects and timeouts, triggers the
        // restart; if no GameUI is found, nothing happens.
        if (statusCode != StatusCode.Connect)
        {
            GameUI gameUI = FindObjectOfType<GameUI>();
            if (gameUI != null)
            {
                gameUI.ReStatrt("Disconnect");
            }
        }
    }

    public void DebugReturn(DebugLevel level, string message)
    {
        // Forwards the peer's debug messages to the Unity log with their level.
        Debug.Log("PhotonEngine [" + level + "] " + message);
    }
}
