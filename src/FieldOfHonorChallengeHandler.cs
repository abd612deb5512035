/*
 * Handles the reply to a FieldOfHonorChallenge request. On Success it deserializes the body,
 * stores the target account hero in the shared Config.instance.FieldOfHonor, and then passes the
 * body to ResponseFieldOfHonorChallenge. When the code is
 * FieldOfHonorResult.AccountNotInChallengableRange, it calls ExceptionFieldOfHonorChallenge
 * instead. Other codes get no reaction beyond the log line.
 */
using ExitGames.Client.Photon;
using ClientCommon;
using ClientCommon.CommandBody;

public class FieldOfHonorChallengeHandler : PhotonOperationHandler
{
    #region Private Variables
    private GameUIController _controller;
    #endregion

    #region Constructor
    public FieldOfHonorChallengeHandler(GameUIController controller) : base()
    {
        this._controller = controller;
    }
    #endregion

    #region Public Properties
    public override byte Code
    {
        get
        {
            return 0;
        }
    }
    #endregion

    #region Public Functions
    public override void OnHandleResponse(OperationResponse response)
    {
        UnityEngine.Debug.Log("FieldOfHonor::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);

        if (response.ReturnCode == (short)ReturnCode.Success)
        {
            FieldOfHonorChallengeResponseBody body = Body.DeserializeRaw<FieldOfHonorChallengeResponseBody>((byte[])response.Parameters[(byte)ParameterCode.Body]);
            // The target is written to the global config before the controller call, so code
            // running inside ResponseFieldOfHonorChallenge can already read it from Config.
            Config.instance.FieldOfHonor.TargetAccountHero = body.targetAccountHero;
            this._controller.ResponseFieldOfHonorChallenge(body);
        }
        else if (response.ReturnCode == (int)FieldOfHonorResult.AccountNotInChallengableRange)
        {
            // No body is deserialized on this path, so the exception handler receives no
            // arguments.
            this._controller.ExceptionFieldOfHonorChallenge();
        }
    }
    #endregion
}
