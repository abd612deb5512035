/*
 * On a zero result, parses a GameLogin reply and copies the game access token, account id and a
 * new GameEnvSetting into Config.instance, where later code reads them. Other results only write a
 * log message, and only for the known codes.
 */
using LitJson;

public class LoginGSResponse : GameServerResponse
{
    public LoginGSResponse()
    {

    }

    public string AccountId { get; private set; }

    public int LastCharacterAccountId { get; private set; }

    public bool IsMaintenance { get; private set; }

    public string ServerTime { get; private set; }

    protected override void HandleBody()
    {
        base.HandleBody();

        m_nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");

        if (m_nResult == 0)
        {

            IsMaintenance = LitJsonUtil.GetBooleanProperty(m_joContent, "isMaintenance");

            // Under maintenance it returns before touching Config. The stored token, account id
            // and settings keep their earlier values, and the remaining properties stay unset.
            if (IsMaintenance)
                return;

            Config.instance.AccessToken = LitJsonUtil.GetStringProperty(m_joContent, "gameAccessToken");
            LastCharacterAccountId = LitJsonUtil.GetIntProperty(m_joContent, "lastAccountHeroId");
            // A single assignment writes the account id both to this response and to Config.
            Config.instance.AccountId = AccountId = LitJsonUtil.GetStringProperty(m_joContent, "accountId");
            ServerTime = LitJsonUtil.GetStringProperty(m_joContent, "serverTime");

            JsonData objGameEnvSetting = LitJsonUtil.GetObjectProperty(m_joContent, "gameEnvSetting");
            // A new GameEnvSetting replaces any earlier one and carries only MetaDataVersion.
            Config.instance.GameEnvSetting = new GameEnvSetting();
            Config.instance.GameEnvSetting.MetaDataVersion = LitJsonUtil.GetIntProperty(objGameEnvSetting, "metaDataVersion");

        }
        else
        {
            // Codes 1, 101, 102 and 103 each write their own log line. Any other nonzero code logs
            // nothing.
            switch (m_nResult)
            {
                case 1: // 실패
                    UnityEngine.Debug.Log("실패");
                    break;
                case 101:
                    UnityEngine.Debug.Log("사용자 액세스 토큰이 유효하지 않습니다.");
                    break;
                case 102:
                    UnityEngine.Debug.Log("서버가 혼잡한 상태입니다.");
                    break;
                case 103:
                    UnityEngine.Debug.Log("서버 접속 제한");
                    break;

            }
        }
    }
}
