/*
 * Reacts to the server event that ends training. It reads the event body from the event
 * parameters, deserializes it, then signals the game UI controller without passing any data.
 */
using UnityEngine;

using ClientCommon;

public class TrainingEndEventHandler : PhotonEventHandler
{
	GameUIController _controller;
	
	public TrainingEndEventHandler( GameUIController controller )
		: base( null )
	{
		this._controller = controller;
	}

	public override byte Code
	{
		get { return 0; }
	}

	/// <summary>
	/// Returns the base class sub code unchanged.
	/// </summary>
	public override int? SubCode
	{
		get { return base.SubCode; }
	}
	
	public override void OnHandleEvent( ExitGames.Client.Photon.EventData eventData )
	{
		Debug.Log( "TrainingEndEventHandler::OnHandleEvent : " + eventData.Code );
		
		byte[] EventBodyRaw = (byte[])eventData.Parameters[ (byte)ParameterCode.EventBody ];
		var EventBody = Body.DeserializeRaw<ClientCommon.ServerEventBody.SEBTrainingEndEventBody>( EventBodyRaw );
	
		this._controller.EventTrainingEnd();
	}
}
