/*
 * Keeps the parsed reply and reads the common result and errorMessage fields. Subclasses override
 * HandleBody, call the base version first, and then read their own fields from m_joContent.
 */
using LitJson;

/// <summary>
/// API 응답의 기반: 응답 JSON을 받아 HandleBody에서 읽는다. "result"가 0이면 성공.
/// </summary>
public abstract class ApiResponse
{
    protected JsonData m_joContent;
    protected int m_nResult;
    protected string m_sErrorMessage;

    public JsonData content
    {
        get { return m_joContent; }
    }

    public int result
    {
        get { return m_nResult; }
    }

    public bool isOK
    {
        get { return m_nResult == 0; }
    }

    public string errorMessage
    {
        get { return m_sErrorMessage; }
    }

    internal void Handle(JsonData joContent)
    {
        // The content is stored before HandleBody runs, so overrides can read it.
        m_joContent = joContent;
        HandleBody();
    }

    protected virtual void HandleBody()
    {
        m_nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");
        m_sErrorMessage = LitJsonUtil.GetStringProperty(m_joContent, "errorMessage");
    }

    public string Trace()
    {
        // Prints "null" while Handle has not run.
        return string.Format("[{0}] result={1}, errorMessage={2}, content={3}", GetType().Name, m_nResult, m_sErrorMessage,
            m_joContent == null ? "null" : m_joContent.ToJson());
    }
}
