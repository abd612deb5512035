/*
 * Runs one request and reply exchange. Run serializes MakeRequestContent and hands the Process
 * coroutine to CommandRunner. Process resets the result fields and waits on the subclass's
 * Transmit, which must call SetReply or Fail. If no error was recorded, it parses the reply
 * through NewResponse and Handle. A parse error becomes RESPONSE_ERROR through Fail, and Finished
 * is raised after either outcome, so handlers read result, error and response from the command
 * itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using NativeService;
using UnityEngine;

/// <summary>
/// API 명령(인증서버, 게임서버, 네이티브)의 기반. Run은 요청 JSON을 만들어 보내고(Transmit), 받은 응답 JSON으로
/// 응답 객체를 만든 뒤 Finished를 알린다. result: 0 성공, 1 전송 실패(error에 예외), 2 응답을 읽지 못함.
/// </summary>
public abstract class ApiCommand
{
    private readonly string m_sApiName;
    private string m_sRequest;
    private string m_sReply;
    private ApiResponse m_response;
    private Exception m_error;
    private int m_nResult;

    protected ApiCommand(string sApiName)
    {
        m_sApiName = sApiName;
    }

    public event EventHandler Finished;

    /// <summary>
    /// 호출자가 Finished 처리에 쓰려고 실어 두는 값.
    /// </summary>
    public object stateData { get; set; }

    public string apiName
    {
        get { return m_sApiName; }
    }

    public ApiResponse response
    {
        get { return m_response; }
    }

    public Exception error
    {
        get { return m_error; }
    }

    public int result
    {
        get { return m_nResult; }
    }

    public bool isOK
    {
        get { return m_nResult == (int)ServerErrorCode.SUCCESS; }
    }

    public bool isAllOK
    {
        get { return isOK && m_response.isOK; }
    }

    protected virtual JsonData MakeRequestContent()
    {
        JsonData joContent = new JsonData();
        joContent.SetJsonType(JsonType.Object);
        return joContent;
    }

    protected abstract ApiResponse NewResponse();

    /// <summary>
    /// 요청을 보내고 SetReply(응답 JSON) 또는 Fail을 부른다.
    /// </summary>
    protected abstract IEnumerator Transmit(string sRequest);

    public void Run()
    {
        // The request is built at this point, so properties changed after Run do not reach it.
        m_sRequest = MakeRequestContent().ToJson();
        CommandRunner.Run(Process());
    }

    private IEnumerator Process()
    {
        // Clearing the outputs first lets the same command run again without leftovers from its
        // previous run.
        m_sReply = null;
        m_error = null;
        m_response = null;
        m_nResult = (int)ServerErrorCode.SUCCESS;

        yield return Transmit(m_sRequest);

        // A transmit failure skips parsing, so response stays null.
        if (m_error == null)
        {
            try
            {
                ApiResponse res = NewResponse();
                res.Handle(JsonMapper.ToObject(m_sReply));
                m_response = res;
            }
            catch (Exception ex)
            {
                // Any exception from creating or handling the response is kept in error with
                // RESPONSE_ERROR, and response stays null.
                Fail(ServerErrorCode.RESPONSE_ERROR, ex);
            }
        }

        if (Finished != null)
            Finished(this, EventArgs.Empty);
    }

    protected void SetReply(string sReply)
    {
        m_sReply = sReply;
    }

    protected void Fail(ServerErrorCode code, Exception ex)
    {
        m_nResult = (int)code;
        m_error = ex;
    }

    /// <summary>
    /// 요청 JSON을 {sBaseUrl}/{API 이름} 으로 POST한다.
    /// </summary>
    protected IEnumerator PostJson(string sBaseUrl, string sRequest)
    {
        // With no base URL nothing is sent, and the command fails as a network error.
        if (string.IsNullOrEmpty(sBaseUrl))
        {
            Fail(ServerErrorCode.NETWORK_ERROR, new InvalidOperationException("No server url for " + m_sApiName));
            yield break;
        }

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers["Content-Type"] = "application/json";

        // Trailing slashes are trimmed so the URL has a single separator: base "srv/" with API
        // "AccessAuthority" gives "srv/AccessAuthority". Passing a body makes WWW send a POST.
        WWW www = new WWW(sBaseUrl.TrimEnd('/') + "/" + m_sApiName, Encoding.UTF8.GetBytes(sRequest), headers);
        yield return www;

        // A non-empty WWW error takes precedence over the body text.
        if (!string.IsNullOrEmpty(www.error))
            Fail(ServerErrorCode.NETWORK_ERROR, new Exception(www.error));
        else
            SetReply(www.text);

        www.Dispose();
    }

    public string Trace()
    {
        return string.Format("[{0}] api={1}, result={2}, request={3}, reply={4}{5}", GetType().Name, m_sApiName, m_nResult, m_sRequest, m_sReply,
            m_error == null ? string.Empty : "\n" + NSUtil.ToString(m_error));
    }

    public string TraceError()
    {
        return string.Format("[{0}] api={1}, result={2}, error={3}", GetType().Name, m_sApiName, m_nResult, NSUtil.ToString(m_error));
    }
}
