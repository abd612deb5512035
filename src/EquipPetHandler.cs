/*
 * Handles the reply to an EquipPet request. Only a Success reply is acted on: the handler
 * deserializes the body and forwards it to ResponseEquipPet. Any other return code is logged and
 * otherwise ignored, with no message to the player.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class EquipPetHandler : PhotonOperationHandler
{
    #region Private Variables
    /// <summary>
    /// Controller reference from the constructor, used only on the Success path.
    /// </summary>
    private GameUIController _controller;
    #endregion

    #region Constructor
    public EquipPetHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("EquipPetHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The body is parsed only once Success is known, so an error reply needs no Body
            // parameter.
            EquipPetResponseBody body = Body.DeserializeRaw<EquipPetResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseEquipPet(body);
        }
        else
        {
            // 잘못된 패킷을 보냄
        }
    }
    #endregion
}
