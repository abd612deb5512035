/*
 * Builds the game-server request named "AccountHeroPacketInfo", adding the access token and
 * account hero id to the base JSON; replies are parsed as AccountHeroInfoGSResponse.
 */
using LitJson;

public class AccountHeroInfoGSCommand : GameServerCommand
{
	public AccountHeroInfoGSCommand()
		: base("AccountHeroPacketInfo") {}

	public string GameAccessToken { get; set; }

	public int CharacterAccountId { get; set; }


	protected override GameServerResponse CreateResponse() {
		return new AccountHeroInfoGSResponse();
	}

	/// <summary>
	/// Starts from the base request content so shared fields stay, then sets both keys.
	/// </summary>
	protected override JsonData MakeRequestContent() {
		JsonData requestContent = base.MakeRequestContent();

		requestContent["accessToken"] = GameAccessToken;
		requestContent["accountHeroId"] = CharacterAccountId;

		return requestContent;
	}
}
