/// <summary>사용자 정보 데이타</summary>
public class User
{
	/// <summary>
	/// Each property below reads and writes one of these fields directly, with no checks, so the
	/// strings may be null and the ints hold any value.
	/// </summary>
	private int m_nUserType;
	private string m_sUserId;
	private string m_sAccessToken;
	private int m_nLastVirtualGameServer;
	private string m_sUserSecret;

	/// <summary>
	/// This value is not checked against the UserType constants; call UserType.IsDefined for that.
	/// </summary>
	public int userType
	{
		get { return m_nUserType; }
		set { m_nUserType = value; }
	}
	/// <summary>계정번호</summary>
	public string userId
	{
		get { return m_sUserId; }
		set { m_sUserId = value; }
	}
	/// <summary>계정 인증정보</summary>
	public string accessToken
	{
		get { return m_sAccessToken; }
		set { m_sAccessToken = value; }
	}
	/// <summary>사용자아이디</summary>
	public string userSecret
	{
		get { return m_sUserSecret; }
		set { m_sUserSecret = value; }
	}
	/// <summary>
	/// Reads 0 until assigned, since nothing here initialises it.
	/// </summary>
	public int LastVirtualGameServer
	{
		get { return m_nLastVirtualGameServer; }
		set { m_nLastVirtualGameServer = value; }
	}
}
