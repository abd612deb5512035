using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

/// <summary>
/// Passes the bead unequip result to the UI on success; errors are ignored.
/// </summary>
public class BeadUnEquipHandler : PhotonOperationHandler
{
    GameUIController _controller;
	
    public BeadUnEquipHandler(GameUIController controller) : base(null)
	{
        _controller = controller;
	}
    
    public override byte Code { get { return RequestCode.ReqCodeBeadUnEquip; } }

	public override void OnHandleResponse(OperationResponse response)
	{
        Debug.Log("BeadUnEquipHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		// if response code == Success
        if (response.ReturnCode == 0)
        {
            CommandBody.BeadUnEquipResponseBody body = Body.DeserializeRaw<CommandBody.BeadUnEquipResponseBody>((byte[])response.Parameters[ParameterKey.ResponseBody]);
            _controller.ResponseBeadUnEquip(body);
        }
        else
        {
        }
	}
}
