/*
 * Shows an image file from disk inside this UI element. Awake finds or creates a child Image, and
 * SetImage loads a file into it and sizes that child either to fill this element's rect or to fit
 * inside it while keeping the picture's aspect ratio.
 */
using UnityEngine;
using System.IO;

public class CsFileImage : MonoBehaviour {

    private UnityEngine.UI.Image m_imageView;

	void Awake()
	{
        // Only a direct child named ImageViewer is reused; otherwise a new disabled Image child is
        // made.
        Transform tTr = transform.Find("ImageViewer");
        if (tTr == null || tTr.parent != transform)
        {
            GameObject obj       = new GameObject("ImageViewCore");
            m_imageView          = obj.AddComponent<UnityEngine.UI.Image>();
            m_imageView.enabled  = false;
            obj.transform.SetParent(transform);
            // As the first sibling it is drawn behind this element's other children.
            obj.transform.SetAsFirstSibling();

            RectTransform rtTr = obj.GetComponent<RectTransform>();
            rtTr.localScale     = Vector3.one;
            rtTr.localPosition  = Vector3.zero;        
        }
        else
        {
            m_imageView = tTr.GetComponent<UnityEngine.UI.Image>();
            if (m_imageView == null)
            {
                m_imageView = tTr.gameObject.AddComponent<UnityEngine.UI.Image>();
            }           
        }       
	}
    //이미지를 채우는 방식
    public void SetImage(string strPath, bool bStretch = true)
    {
        // With anchors and pivot centred, sizeDelta becomes the child's actual size, centred in
        // the parent.
        RectTransform rectTr = m_imageView.GetComponent<RectTransform>();   
        rectTr.anchorMin             = new Vector2(0.5f, 0.5f);
        rectTr.anchorMax             = new Vector2(0.5f, 0.5f);
        rectTr.pivot                 = new Vector2(0.5f, 0.5f);
        rectTr.anchoredPosition      = new Vector2(0, 0);


        // A missing file leaves the current image unchanged.
        if (File.Exists(strPath))
        {

        //1.비동기 완료 (다운로드 완료)
            byte[] bytes = File.ReadAllBytes(strPath);
            Texture2D tex = new Texture2D(0, 0, TextureFormat.ARGB32, false);
            // LoadImage replaces the zero-sized texture with the decoded image's own dimensions.
            tex.LoadImage(bytes);
            Sprite spr = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2());
                
            if (bStretch)
            {
                float fWidth = GetComponent<RectTransform>().rect.width;
                float fHeight = GetComponent<RectTransform>().rect.height;
                m_imageView.enabled = true;
                m_imageView.sprite = spr;
                m_imageView.GetComponent<RectTransform>().sizeDelta = new Vector2(fWidth, fHeight);

            }
            else
            {
                float fWidth                = GetComponent<RectTransform>().rect.width;     //부모 UI Size
                float fHeight               = GetComponent<RectTransform>().rect.height;    //부모 UI Size

                float fTexWidth             = tex.width;        
                float fTexHeight            = tex.height;             
                float fParentUIRatio        = fWidth/fHeight;
                float fTextureRatio         = fTexWidth / fTexHeight;
                //UI가 긴경우 
                if (fParentUIRatio > fTextureRatio )
                {
                    // Example: a 400x200 parent (ratio 2) with a 100x100 texture (ratio 1) takes
                    // this branch, giving 400*(1/2)=200 by 200; the else branch shrinks height
                    // instead, so a 200x400 parent gives 200 by 400*(0.5/1)=200.
                    m_imageView.enabled = true;
                    m_imageView.sprite = spr;
                    m_imageView.GetComponent<RectTransform>().sizeDelta = new Vector2(fWidth * ( fTextureRatio / fParentUIRatio ) , fHeight);
                }
                else
                {
                    m_imageView.enabled = true;
                    m_imageView.sprite = spr;
                    m_imageView.GetComponent<RectTransform>().sizeDelta = new Vector2(fWidth, fHeight * (fParentUIRatio / fTextureRatio ));
                }
            }
        }
    }
}
