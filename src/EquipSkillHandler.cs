/*
 * Handles the reply to an EquipSkill request. The handler deserializes the body unconditionally
 * and passes it to ResponseEquipSkill only when the code is Success. Failure codes produce no
 * feedback beyond the log line.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class EquipSkillHandler : PhotonOperationHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public EquipSkillHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("EquipSkillHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        // Deserialization comes before the code check, so the Body parameter is read even for
        // failure replies.
        EquipSkillResponseBody body = Body.DeserializeRaw<EquipSkillResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The whole body object is forwarded, so the controller picks out the fields it needs.
            this._controller.ResponseEquipSkill(body);
        }
    }
    #endregion
}
