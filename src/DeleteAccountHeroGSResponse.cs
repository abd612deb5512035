/*
 * Records the result code and the "deletedAccountHeroId" from a DeleteAccountHero reply.
 */
using LitJson;


public class DeleteAccountHeroGSResponse : GameServerResponse
{
    public DeleteAccountHeroGSResponse()
    {

    }

    public int CharacterAccountId { get; private set; }

    protected override void HandleBody()
    {
        base.HandleBody();

        m_nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");
        // Read whether or not the result is zero.
        CharacterAccountId = LitJsonUtil.GetIntProperty(m_joContent, "deletedAccountHeroId");
    }
}
