/*
 * Handles the reply to a DisassemblePet request. On Success the handler deserializes a
 * DisassemblePetResponseBody and forwards it to ResponseDisassemblePet. Every other return code
 * ends after the log line with no feedback to the player and no loading-state change.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class DisassemblePetHandler : PhotonOperationHandler
{
    #region Private Variables
    /// <summary>
    /// Set once from the constructor argument; this is the only object told about the result.
    /// </summary>
    private GameUIController _controller;
    #endregion

    #region Constructor
    public DisassemblePetHandler(GameUIController controller) : base()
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
        UnityEngine.Debug.Log("DisassemblePetHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            // The body is only read once Success is known, so an error reply needs no Body
            // parameter.
            DisassemblePetResponseBody body = Body.DeserializeRaw<DisassemblePetResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            this._controller.ResponseDisassemblePet(body);
        }
        else
        {
            // 잘못된 패킷을 보냄
        }
    }
    #endregion
}
