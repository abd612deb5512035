/*
 * Turns the defeat event into a FieldOfHonorController call. The event-body bytes are deserialized
 * into SEBFieldOfHonorDefeatEventBody and passed to ReceiveFieldOfHonorDefeatEvent. When the
 * controller is not a FieldOfHonorController, the event is ignored without being deserialized.
 */
using ClientCommon;
using ClientCommon.ServerEventBody;
using ExitGames.Client.Photon;

    /// <summary>
    /// Handle <see cref="Code.InGame.FIELD_OF_HONOR_DEFEAT_EVENT"/>
    /// </summary>
    public class FieldOfHonorDefeatEventHandler : PhotonEventHandler
    {
        public FieldOfHonorDefeatEventHandler(FieldOfHonorController controller)
            : base(controller)
        {
        }

        public override byte Code
        {
            get { return 0; }
        }

        public override int? SubCode
        {
            get
            {
                return base.SubCode;
            }
        }

        public override void OnHandleEvent( EventData eventData )
        {
            var controller = this.Controller as FieldOfHonorController;
            if( controller != null )
            {
                var body = Body.DeserializeRaw<SEBFieldOfHonorDefeatEventBody>( ( byte[] )eventData.Parameters[(byte)ParameterCode.EventBody] );
                controller.ReceiveFieldOfHonorDefeatEvent( body );
            }
        }
    }
