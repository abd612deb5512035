/*
 * Only runs the base body handling, and nothing further is read from the reply.
 */
using LitJson;

public class ServiceRelocationCompletionASResponse : AuthServerResponse
{
    public ServiceRelocationCompletionASResponse()
    {

    }

    protected override void HandleBody()
    {
        base.HandleBody();
    }
}
