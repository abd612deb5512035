using System;
using System.Collections;

/// <summary>
/// 폰의 네이티브 계층 API 명령. 요청 JSON을 NativeLayer로 넘기고, 돌아온 응답 JSON을 다음 프레임에 처리한다.
/// </summary>
public abstract class NativeApiCommand : ApiCommand
{
    /// <summary>
    /// 네이티브 계층으로 가는 통로: (API 이름, 요청 JSON) => 응답 JSON. 기기 쪽(또는 그 대역)이 연결한다.
    /// 연결되지 않았으면 명령은 전송 실패로 끝난다.
    /// </summary>
    public static Func<string, string, string> NativeLayer;

    protected NativeApiCommand(string sApiName)
        : base(sApiName)
    {
    }

    protected virtual NativeApiResponse CreateResponse()
    {
        return new NativeApiResponse();
    }

    protected override ApiResponse NewResponse()
    {
        return CreateResponse();
    }

    protected override IEnumerator Transmit(string sRequest)
    {
        yield return null;

        if (NativeLayer == null)
        {
            Fail(ServerErrorCode.NETWORK_ERROR, new InvalidOperationException("Native layer is not connected"));
            yield break;
        }

        try
        {
            SetReply(NativeLayer(apiName, sRequest));
        }
        catch (Exception ex)
        {
            Fail(ServerErrorCode.NETWORK_ERROR, ex);
        }
    }
}
