/*
 * Reacts to a server event about a sold market product. It logs the event code and calls the
 * controller's EventSoldMarketProduct, and it reads no body from the event.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;
using ClientCommon.ServerEventBody;

public class SoldMarketProductEventHandler : PhotonEventHandler
{
	private GameUIController _controller;
	
	// constructor
	public SoldMarketProductEventHandler(GameUIController controller)
		:base(null)
	{
		_controller = controller;
	}
	
	
	public override byte Code
	{
		get { return 0; }
	}	
	
	public override int? SubCode
	{
		get { return base.SubCode; }
	}
	
	public override void OnHandleEvent(EventData eventData)
	{
		UnityEngine.Debug.Log("SoldMarketProductEventHandler::OnHandleEvent : "+eventData.Code);
				
		_controller.EventSoldMarketProduct();			
	}
}
