/*
 * Starts image downloads through CsHttpDownload and routes the result: success raises
 * SuccessEvent, failure hands the error message to the Intro component on the same GameObject.
 */
using UnityEngine;

public class CsTestImageDownload : MonoBehaviour
{
    public  CsFileImage    m_csFileImage;
    public  CsHttpDownload m_csHttpDownload;

    private CsDownloadState m_csState;

    #region Event
    public delegate     void SuccessDelegate();
    public event        SuccessDelegate  SuccessEvent;
    #endregion

    private Intro intro;

    void Awake()
    {
        intro = this.gameObject.GetComponent<Intro>();    
    }

    public CsDownloadState StartDownload(string strUrl, string strPathName)
    {
        // global:: picks the top-level SuccessDelegate, which takes the saved path, rather than
        // the parameterless one declared in this class.
        return m_csHttpDownload.FileDownload(  strUrl, strPathName,
                                                new global::SuccessDelegate(OnSuccess),
                                                new FailDelegate(OnFail));
    }

    void Update()
    {
        // Progress is logged only while a request is in flight.
        if (m_csState != null && m_csState.IsWorking)
        {
            Debug.Log(m_csState.GetProgress());
        }
    }

    void OnSuccess(string path)
    {
        Debug.Log(path + " Load Success");
        SuccessEvent();
    }

    void OnFail(string msg)
    {
        Debug.Log("Fail msg:" + msg);
        intro.ReTry(msg);
    }

}
