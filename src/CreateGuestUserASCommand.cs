/*
 * Sends the "CreateGuestUser" request through CreateUserASCommand and parses the reply with
 * CreateGuestUserASResponse.
 */
using LitJson;


public class CreateGuestUserASCommand : CreateUserASCommand
{
    public CreateGuestUserASCommand()
        : base("CreateGuestUser")
    {

    }


    protected override AuthServerResponse CreateResponse()
    {
        return new CreateGuestUserASResponse();
    }
}
