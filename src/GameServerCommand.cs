/*
 * Subclasses override CreateResponse to supply their own reply type, which NewResponse hands to
 * the ApiCommand base, and Transmit returns PostJson's result for the game-server address read
 * from Config.
 */
using System.Collections;

/// <summary>
/// 게임서버 API 명령: 요청 JSON을 Config.instance.GameServerApiUrl/{API 이름} 으로 POST한다.
/// </summary>
public abstract class GameServerCommand : ApiCommand
{
    protected GameServerCommand(string sApiName)
        : base(sApiName)
    {
    }

    protected virtual GameServerResponse CreateResponse()
    {
        return new GameServerResponse();
    }

    protected override ApiResponse NewResponse()
    {
        return CreateResponse();
    }

    protected override IEnumerator Transmit(string sRequest)
    {
        return PostJson(Config.instance.GameServerApiUrl, sRequest);
    }
}
