/*
 * After base handling, reads the boolean "isVisibleFriend" from the response content and exposes
 * it through the read-only isVisibleFriend property.
 */
using LitJson;

public class IsVisibleFriendNAResponse : NativeApiResponse
{
    #region Init
    private bool m_bIsVisibleFriend;
    #endregion
    
    public IsVisibleFriendNAResponse()
    {}

    public bool isVisibleFriend
	{
		get
		{
			return m_bIsVisibleFriend;
		}
	}
    
    protected override void HandleBody()
    {
        base.HandleBody();
        
        m_bIsVisibleFriend = LitJsonUtil.GetBooleanProperty(m_joContent, "isVisibleFriend");
    }

}
