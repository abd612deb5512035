/*
 * Receives the reply to the cursed dock exit request for the CursedDockController and takes no
 * action on it.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon;

public class ExitCursedDockHandler : PhotonOperationHandler
{
    public ExitCursedDockHandler(CursedDockController controller)
        : base(controller)
    {
    }

    public override byte Code
    {
        get { return 0; }
    }

    public override void OnHandleResponse(OperationResponse response)
    { 
    }
}
