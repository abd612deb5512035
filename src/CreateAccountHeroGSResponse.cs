/*
 * Parses a CreateAccountHero reply. On a zero result it builds a Character from the "accountHero"
 * object's account id, hero id, face, name, tradition and level.
 */
using LitJson;


public class CreateAccountHeroGSResponse : GameServerResponse
{
    public CreateAccountHeroGSResponse()
    {

    }

    /// <summary>
    /// Stays null unless the result is zero.
    /// </summary>
    public Character Character { get; private set; }

    protected override void HandleBody()
    {
        base.HandleBody();

        m_nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");
        if (m_nResult == 0)
        {
            // Unlike the fields inside it, this object is indexed directly rather than read
            // through LitJsonUtil.
            JsonData accountHero = m_joContent["accountHero"];
            this.Character = new Character(LitJsonUtil.GetIntProperty(accountHero, "accountHeroId"),
                                       LitJsonUtil.GetIntProperty(accountHero, "heroId"),
                                       LitJsonUtil.GetIntProperty(accountHero, "faceId"),
                                       LitJsonUtil.GetStringProperty(accountHero, "name"),
                                       LitJsonUtil.GetIntProperty(accountHero, "tradition"),
                                       LitJsonUtil.GetIntProperty(accountHero, "level"));
        }
    }
}
