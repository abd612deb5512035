/*
 * On a zero result, turns each entry of the "freeCharges" array into a FreeCharge of service id,
 * name key and image URL, and stores the list in Config.instance.FreeChargeList.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;


public class FreeChargesASResponse : AuthServerResponse
{
    public FreeChargesASResponse()
    {

    }

    protected override void HandleBody()
    {
        base.HandleBody();
        m_nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");

        if (m_nResult == 0)
        {
            // A fresh list is built and assigned whole, so the shared list is replaced rather than
            // appended to. On a nonzero result the previous list stays.
            List<FreeCharge> FreeChargeList = new List<FreeCharge>();
            JsonData listjoFreeCharge = LitJsonUtil.GetArrayProperty(m_joContent, "freeCharges");

            foreach (JsonData joFreeCharge in listjoFreeCharge.Cast<JsonData>())
            {
                FreeCharge freecharge = new FreeCharge(LitJsonUtil.GetIntProperty(joFreeCharge, "serviceId"),
                                                       LitJsonUtil.GetStringProperty(joFreeCharge, "nameKey"),
                                                       LitJsonUtil.GetStringProperty(joFreeCharge, "imageUrl"));
                FreeChargeList.Add(freecharge);
            }
            Config.instance.FreeChargeList = FreeChargeList;
        }


    }
}
