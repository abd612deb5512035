/*
 * Sends the "ServerList" native call with no extra fields and expects a ServerListNAResponse.
 */
using LitJson;

public class ServerListNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public ServerListNACommand() : base("ServerList")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new ServerListNAResponse();
    }
}
