/*
 * Handles the server's reply to a market product search. It logs the return code and debug
 * message, and only on code 0 decodes the body parameter into a SearchMarketProductsResponseBody
 * for the GameUIController it was given.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;


public class SearchMarketProductsHandler : PhotonOperationHandler
{
	private GameUIController _controller;
	public SearchMarketProductsHandler(GameUIController controller)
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
		UnityEngine.Debug.Log("SearchMarketProductsHandler::OnHandleResponse : "+response.ReturnCode+":"+response.DebugMessage);
		
		// Any nonzero code stops here with only the log line, and the body is never read.
		if(response.ReturnCode == 0)
		{
			SearchMarketProductsResponseBody body = Body.DeserializeRaw<SearchMarketProductsResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
			_controller.ResponseSearchMarketProducts(body);
		}
	}
}
