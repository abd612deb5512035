/*
 * Handles the reply that carries story dungeon info. The body is decoded for every reply before
 * the return code is checked, and it reaches ResponseStoryDungeonInfo only on code 0.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;


public class StoryDungeonInfoHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public StoryDungeonInfoHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("StoryDungeonInfoResponseBody::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		StoryDungeonInfoResponseBody body = Body.DeserializeRaw<StoryDungeonInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
		
		if(response.ReturnCode == 0)
		{
			_controller.ResponseStoryDungeonInfo(body);
		}
	}
}
