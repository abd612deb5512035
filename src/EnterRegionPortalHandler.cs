using ClientCommon;
using UnityEngine;
using ExitGames.Client.Photon;
using ClientCommon.CommandBody;

public class EnterRegionPortalHandler : PhotonOperationHandler
    {
        public EnterRegionPortalHandler(RegionController controller)
            : base(controller)
        {
        }

        public override byte Code
        {
            get
            {
                return 0;
            }
        }

        public override void OnHandleResponse(OperationResponse response)
        {
#if !ALL_PRODUCTION_BUILD
            Debug.Log("EnterPortalHandler::OnHandleResponse : " + response.ReturnCode + ":" + response.DebugMessage);
#endif
            RegionController regionController = this.Controller as RegionController;
            
			byte[] bodyRaw = (byte[])response.Parameters[(byte)ParameterCode.Body];
            if (bodyRaw != null)
            {
                if (regionController != null)
                {
                    EnterPortalResponseBody enterPortalResponse = Body.DeserializeRaw<EnterPortalResponseBody>(bodyRaw);
                    regionController.ReceiveEnterPlayer(enterPortalResponse.myAccountHero, enterPortalResponse.accountHeroes, enterPortalResponse.monsters, enterPortalResponse.dropObjects);
                }
            }
            else
            {
                regionController.ReceiveEnterPlayer(Config.instance.SelectedPlayCharacter.MyAccountHero.ToPDAccountHero(), null, null, null);
            }
        }
    }
