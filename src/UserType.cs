/// <summary>사용자타입</summary>
public static class UserType
{
	/// <summary>게스트</summary>
	public const int kType_Guest = 1;    // Guest
										 /// <summary>페이스북</summary>
	public const int kType_Facebook = 101;   // Facebook
											 /// <summary>구글</summary>
	public const int kType_Google = 102;   // Google

	/// <summary>
	/// Accepts exactly the three constants above, so 1, 101 and 102 give true, while 0 or 100 give
	/// false.
	/// </summary>
	public static bool IsDefined(int nValue)
	{
		return nValue == kType_Guest || nValue == kType_Facebook || nValue == kType_Google;
	}
}
