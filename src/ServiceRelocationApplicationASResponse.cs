/*
 * Only runs the base body handling, and no field of the reply is read here.
 */
using LitJson;

public class ServiceRelocationApplicationASResponse : AuthServerResponse
{
    public ServiceRelocationApplicationASResponse()
    {

    }

    protected override void HandleBody()
    {
        base.HandleBody();
    }
}
