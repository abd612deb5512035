/*
 * Adds nothing to CreateUserASResponse and only gives guest sign-up replies their own type.
 */
using LitJson;


public class CreateGuestUserASResponse : CreateUserASResponse
{
    public CreateGuestUserASResponse()
    {

    }
}
