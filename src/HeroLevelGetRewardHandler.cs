/*
 * Handles the hero-level reward reply. It logs the return code and debug message, then on success
 * deserializes the raw Body parameter into HeroLevelGetRewardResponseBody and passes it to the
 * controller; on any other code the controller gets null together with that code.
 */
using ClientCommon;

using ExitGames.Client.Photon;

public class HeroLevelGetRewardHandler : PhotonOperationHandler 
{
    GameUIController _controller;
   
    public HeroLevelGetRewardHandler(GameUIController controller)
       : base(null)
    {
        this._controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("heroLevelGetReward::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.HeroLevelGetRewardResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.HeroLevelGetRewardResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseHeroLevelGetReward(body, response.ReturnCode);
        }
        else
        {
            this._controller.ResponseHeroLevelGetReward(null, response.ReturnCode);
        }
    }
}
