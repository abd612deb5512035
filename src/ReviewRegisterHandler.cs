/*
 * Logs the result of a review registration reply and does nothing else; the controller it holds is
 * never called.
 */
using ClientCommon;

public class ReviewRegisterHandler : PhotonOperationHandler
{
    private GameUIController _controller;
    public ReviewRegisterHandler(GameUIController controller) : base(null)
    {
        this._controller = controller;
    }
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        UnityEngine.Debug.Log("ReviewRegisterHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        // 0x65 and 0x66 each log their own fixed message. The two ifs are separate but cannot both
        // match, and success or any other code logs nothing more.
        if (response.ReturnCode == 0x65)
        {
            UnityEngine.Debug.Log("이미 리뷰에 참여하셨습니다.");
        }

        if (response.ReturnCode == 0x66)
        {
            UnityEngine.Debug.Log("리뷰를 남길 수 있는 레벨이 아닙니다.");
        }
    }
}
