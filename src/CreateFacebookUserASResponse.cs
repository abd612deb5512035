/*
 * Adds nothing to CreateUserASResponse and only gives Facebook sign-up replies their own type.
 */
using LitJson;


public class CreateFacebookUserASResponse : CreateUserASResponse
{
    public CreateFacebookUserASResponse()
    {

    }
}
