using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// 인트로 씬에서 선택한 영웅 정보(MyAccountHeroInfo) 응답을 받아 영웅이 있는 대륙의 씬을 불러온다.
/// 대륙 0은 "Town", 그 밖은 "Region_" + 두 자리 대륙 번호.
/// </summary>
public class MyAccountHeroInfoHandler : PhotonOperationHandler
{
    private IntroController _controller;

    public MyAccountHeroInfoHandler(IntroController controller)
        : base(controller)
    {
        _controller = controller;
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("MyAccountHeroInfoHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            MyAccountHeroInfoResponseBody res = Body.DeserializeRaw<MyAccountHeroInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            string scene = res.continentId == 0 ? "Town" : "Region_" + res.continentId.ToString("0#");
            _controller._view.StartCoroutine(_controller._view.LoadScene(scene));
        }
    }
}
