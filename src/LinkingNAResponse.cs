/*
 * Response to Linking. It defines result code 101 as kResult_Moved and otherwise leaves body
 * handling to the base class.
 */
using LitJson;

public class LinkingNAResponse : NativeApiResponse
{
    #region Result
    public const int kResult_Moved = 101;
    #endregion


    #region Init
    #endregion
    
    public LinkingNAResponse()
    {}

    protected override void HandleBody()
    {
        base.HandleBody();
    }

}
