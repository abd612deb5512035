/*
 * Sends the "SystemLanguage" native call with no extra request fields and expects a
 * SystemLanguageNAResponse.
 */
using LitJson;

public class SystemLanguageNACommand : NativeApiCommand
{
    #region Init
    #endregion
    
    public SystemLanguageNACommand() : base("SystemLanguage")
    {}
    
    protected override NativeApiResponse CreateResponse()
    {
        return new SystemLanguageNAResponse();
    }
}
