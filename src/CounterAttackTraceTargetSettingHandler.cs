/*
 * Handles the server's reply to a counter-attack trace target request. Return code 0 deserializes
 * the body and passes it to the InGameController given at construction; any other code is only
 * logged. The base handler receives null, so this class keeps its own reference to the controller.
 */
using ClientCommon;
using ClientCommon.CommandBody;
using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// Handle <see cref="Code.InGame.COUNTER_ATTACK_TRACE_TARGET_SETTING"/>
/// </summary>
public class CounterAttackTraceTargetSettingHandler : PhotonOperationHandler
{
    private InGameController _controller;

    public CounterAttackTraceTargetSettingHandler( InGameController controller )
        : base( null )
    {
        _controller = controller;
    }

    public override byte Code
    {
        get
        {
            return 0;
        }
    }

    public override void OnHandleResponse( OperationResponse response )
    {
        Debug.Log("CounterAttackTraceTargetSettingHandler::OnHandleResponse : " + response.ReturnCode +":"+ response.DebugMessage);

        if ( response.ReturnCode == 0 )
        {
            CounterAttackTraceTargetSettingResponseBody responseBody = Body.DeserializeRaw<CounterAttackTraceTargetSettingResponseBody>( (byte[])response.Parameters[(byte)ParameterCode.Body] );

            _controller.ReceiveCounterAttackTraceSetting( responseBody );
        }   // if
        else
        {
            Debug.Log("Not Find Target Player");
        }   // if else
    }
}
