/// <summary>
/// 웹/네이티브 API 명령의 전송 결과 (command.result).
/// </summary>
public enum ServerErrorCode
{
    SUCCESS = 0,
    NETWORK_ERROR = 1,
    RESPONSE_ERROR = 2,
}
