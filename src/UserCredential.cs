/// <summary> 계정정보 </summary>
public class UserCredential
{

	private string m_sUserId;
	private string m_sUserSecret;

	/// <summary>
	/// Leaves both fields null until the properties are assigned.
	/// </summary>
	public UserCredential()
	{

	}
	/// <summary>Constructor</summary>
	/// <param name="sUserId">계정번호</param>
	/// <param name="sUserSecret">사용자아이디</param>
	public UserCredential(string sUserId, string sUserSecret)
	{
		// Both strings are stored exactly as passed, null included, with no validation.
		m_sUserId = sUserId;
		m_sUserSecret = sUserSecret;
	}
	public string userId
	{
		get { return m_sUserId;}
		set { this.m_sUserId = value;}
	}
	public string userSecret
	{
		get { return m_sUserSecret;}
		set { this.m_sUserSecret = value;}
	}
};
