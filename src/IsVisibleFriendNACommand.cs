/*
 * Sends the "IsVisibleFriend" native call with no extra request fields and expects an
 * IsVisibleFriendNAResponse.
 */
using LitJson;

public class IsVisibleFriendNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public IsVisibleFriendNACommand() : base("IsVisibleFriend")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new IsVisibleFriendNAResponse();
    }
}
