/*
 * Handles the guild active journal reply. Success decodes a GuildActiveJournalResponseBody for
 * ResponseGuildActiveJournal on the GameUIController, return code 101 calls GuildException, and
 * other codes are only logged.
 */
using UnityEngine;
using ClientCommon;

public class GuildActiveJournalHandler : PhotonOperationHandler
{
    private GameUIController _controller;

    public GuildActiveJournalHandler(GameUIController controller) : base()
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

    public override void OnHandleResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Debug.Log("GuildActiveJournalHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            ClientCommon.CommandBody.GuildActiveJournalResponseBody body = Body.DeserializeRaw<ClientCommon.CommandBody.GuildActiveJournalResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            _controller.ResponseGuildActiveJournal(body);
        }
		else if(response.ReturnCode == 101)
		{
			// No Body is decoded for code 101, and GuildException takes no arguments, so the
			// controller gets no detail from the reply.
			_controller.GuildException();
		}
    }
}
