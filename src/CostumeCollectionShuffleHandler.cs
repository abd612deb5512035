/*
 * Handles the server's reply to a costume collection shuffle request. The return code and debug
 * message are logged. On return code 0 the raw Body parameter is deserialized and handed to the
 * GameUIController given to the constructor. Any other code ends the call with no further UI
 * feedback.
 */
using ClientCommon;

/// <summary>
/// 코스튬 컬렉션 셔플 응답 핸들러
/// </summary>
public class CostumeCollectionShuffleHandler : PhotonOperationHandler {

	GameUIController _controller;
	
	public CostumeCollectionShuffleHandler(GameUIController controller) : base(null) {
		_controller = controller;
	}
	
	public override byte Code {
		get {
			return 0;
		}
	}
	public override void OnHandleResponse (ExitGames.Client.Photon.OperationResponse response) {

		UnityEngine.Debug.Log ("CostumeCollectionShuffle::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
		
		if (response.ReturnCode == 0) {
			ClientCommon.CommandBody.CostumeCollectionShuffleResponseBody costumeShuffle = Body.DeserializeRaw<ClientCommon.CommandBody.CostumeCollectionShuffleResponseBody> ((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseCostumeCollectionShuffle(costumeShuffle);
		}
	}
}
