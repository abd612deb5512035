/*
 * On a zero result, turns each "imageResources" entry into an ImageResource of language id, image
 * id, image URL and version, and replaces Config.instance.ImageResourceList with the new list.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;


public class ImageResourcesASResponse : AuthServerResponse
{
    public ImageResourcesASResponse()
    {

    }

    protected override void HandleBody()
    {
        base.HandleBody();
        m_nResult = LitJsonUtil.GetIntProperty(m_joContent, "result");

        if (m_nResult == 0)
        {
            // The list is built locally and assigned only after every entry has been read, so
            // Config never holds a partly filled list from this method. A nonzero result leaves
            // the previous list untouched.
            List<ImageResource> ImageResourceList = new List<ImageResource>();

            JsonData listjoImageResource = LitJsonUtil.GetArrayProperty(m_joContent, "imageResources");

            foreach (JsonData joImageResource in listjoImageResource.Cast<JsonData>())
            {
                ImageResource imageresource = new ImageResource(LitJsonUtil.GetIntProperty(joImageResource, "languageId"),
                                                                LitJsonUtil.GetIntProperty(joImageResource, "imageId"),
                                                                LitJsonUtil.GetStringProperty(joImageResource, "imageUrl"),
                                                                LitJsonUtil.GetIntProperty(joImageResource, "version"));
                ImageResourceList.Add(imageresource);
            }
            Config.instance.ImageResourceList = ImageResourceList;
        }


    }
}
