/*
 * Handles the reply to the small-potion battle preference setting by logging its return code and
 * debug message. The code 0 branch is empty, so no reply changes any state here.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

// D -> C
public class SmallPotionPreferenceBattleSettingHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public SmallPotionPreferenceBattleSettingHandler(GameUIController controller)
		:base(null)
	{
		_controller = controller;
	}
	
	public override byte Code
	{
		get { return 0; }
	}
		
	
	public override void OnHandleResponse(OperationResponse response)
	{
		UnityEngine.Debug.Log("SmallPotionPreferenceBattleSettingHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		if(response.ReturnCode == 0)
		{

		}
	}
}
