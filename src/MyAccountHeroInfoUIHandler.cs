/*
 * Turns a successful account hero info reply into a scene reload for the hero's continent; failed
 * replies are only logged.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using LitJson;
using UnityEngine;
public class MyAccountHeroInfoUIHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public MyAccountHeroInfoUIHandler(GameUIController controller)
        : base(null)
    {
        _controller = controller;
    }

    /// <summary>
    /// PhotonOperationHandler.OnHandleResponse를 구현함. 모든 Controller는 구현체에서 이 메서드를 구현해야 함. 이 메서드가 응답을 처리하는 곳
    /// </summary>
    /// <param name="response">
    /// A <see cref="OperationResponse"/>
    /// </param>
    public override void OnHandleResponse(OperationResponse response)
    {
        Debug.Log("MyAccountHeroInfoUIHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            var res = Body.DeserializeRaw<MyAccountHeroInfoResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // Continent 0 selects Town; other ids use format "0#", which keeps at least two
            // digits, so 3 gives Region_03 and 12 gives Region_12.
            string scene = res.continentId == 0 ? "Town" : "Region_" + res.continentId.ToString("0#");
            Debug.Log(scene);
            // The coroutine is started by name, so the view must own a coroutine called
            // ReloadScene that takes the scene string; a mismatch shows up only at run time.
            _controller._view.StartCoroutine("ReloadScene", scene);
        }
    }

    public override byte Code
    {
        get { return 0; }
    }
}
