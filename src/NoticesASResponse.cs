/*
 * On a zero result, collects the "linkUrl" of each entry in the "notices" array, in order, into
 * NoticeList. No other field of a notice is read.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;


public class NoticesASResponse : AuthServerResponse
{
    public NoticesASResponse()
    {
        // Created here so NoticeList is empty rather than null after a failed reply.
        NoticeList = new List<string>();
    }

    public List<string> NoticeList { get; private set; }

    protected override void HandleBody()
    {
        base.HandleBody();
        int nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");

        if (nResult == 0)
        {
            JsonData listjoNotice = LitJsonUtil.GetArrayProperty(m_joContent, "notices");
            foreach (JsonData joNotice in listjoNotice.Cast<JsonData>())
            {
                NoticeList.Add(LitJsonUtil.GetStringProperty(joNotice, "linkUrl"));
            }
        }
    }
}
