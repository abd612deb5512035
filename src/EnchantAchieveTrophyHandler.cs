/*
 * Handles the reply to an EnchantAchieveTrophy request. The handler deserializes the body and
 * passes it to ResponseEnchantTrophy without checking the return code, so the controller gets the
 * body on failure replies as well and must judge the outcome itself.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class EnchantAchieveTrophyHandler : PhotonOperationHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public EnchantAchieveTrophyHandler(GameUIController controller) : base()
    {
        this._controller = controller;
    }
    #endregion

    #region Public Properties
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    #endregion

    #region Public Functions
    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("EnchantAchieveTrophy::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // No Success check precedes this, so the Body parameter is read for every reply.
        EnchantAchieveTrophyResponseBody body = Body.DeserializeRaw<EnchantAchieveTrophyResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        this._controller.ResponseEnchantTrophy(body);
     }
    #endregion
}
