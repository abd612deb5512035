/*
 * Downloads an image over HTTP and saves it as a PNG under the app's persistent data folder.
 * CsHttpDownload creates a CsDownloadState and runs its Load coroutine, and the caller keeps the
 * returned state to poll IsWorking, GetProgress and IsSuccess. Load retries failed requests after
 * a half-second pause and finally reports through the success or fail delegate.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;


public class CsDownloadState
{
    private WWW m_www;
    private string m_strPath;
    private string m_strUR;
       
    
    private bool m_bWorking        = false;
    private bool m_bSuccess        = false;


    public SuccessDelegate m_dlgtSuccess;    
    public FailDelegate m_dlgtFail;        
    /// <summary>
    /// Counts requests made so far; Load increments it before each one.
    /// </summary>
    public int m_nTrialCount = 0;
    public int m_nTrialCountMax = 0;
   
    public CsDownloadState(string url, string strPath, SuccessDelegate success, FailDelegate fail, int nTrialCount = 2)
    {
        m_www = new WWW(url);
        m_strPath = strPath;
        m_dlgtSuccess = success;
        m_dlgtFail = fail;
        // With the default of 2, a request that keeps failing is tried three times: after failures
        // 1 and 2 the count is still at most 2, so Load retries, and the third failure calls the
        // fail delegate.
        m_nTrialCountMax = nTrialCount; 
        m_bSuccess = false;
    }

    public bool IsWorking
    {
        get
        {
            return m_bWorking;
        }
    }

    public bool IsSuccess
    {
        get
        {
            return m_bSuccess;
        }
    }
    
    public string URL
    {
        get
        {
            return m_www.url;
        }
    }

    public string Path
    {
        get
        {
            return m_strPath;
        }
    }

    public int TrialCount
    {
        get
        {
            return m_nTrialCount;
        }
    }

    public float GetProgress()
    {
        if (m_bWorking)
        {
            return m_www.progress;
        }
        else
        {
            // -1 means no request is in flight, whether not yet started, between retries or
            // finished.
            return -1;
        }
    }

    public IEnumerator Load()
    {
        while (true)
        {
            m_nTrialCount++;
            m_bWorking = true;
            yield return m_www;            
            m_bWorking = false;


            if (m_www.error == null)
            {                
                string strFullPath = CreateDirectory(m_strPath);
                // The response is decoded as a texture and re-encoded as PNG, so the saved file is
                // PNG whatever image format was downloaded.
                byte[] bytes = m_www.texture.EncodeToPNG();
                FileStream m_fs = File.Open(Application.persistentDataPath + m_strPath, FileMode.Create);
                BinaryWriter binaryWrite = new BinaryWriter(m_fs);
                binaryWrite.Write(bytes);
                m_fs.Close();

                // The success delegate runs before IsSuccess becomes true.
                m_dlgtSuccess(m_strPath);
                m_bSuccess = true;
                m_www.Dispose();
                break;
            }
            else
            {
                if (m_nTrialCount <= m_nTrialCountMax)
                {
                    string strURL = m_www.url;
                    m_www.Dispose();
                    yield return new WaitForSeconds(0.5f);
                    m_www = new WWW(strURL);
                    continue;
                }
                else
                {
                    m_dlgtFail(m_www.error);             
                    m_www.Dispose();
                    break;              
                }
            }          
        }
    }

    public static string CreateDirectory(string path)
    {
        //이미 접근 가능한 경로가 경로 문자열 변수에 담겨져 있음
        string strAccessiblePath = Application.persistentDataPath;
        // Example: "/img/a/b.png" splits into "", img, a, b.png; the loop creates
        // persistentDataPath/img and persistentDataPath/img/a, skipping the empty first part and
        // the file name, and returns the latter.
        string[] aStrSplitName = path.Split('/');

        //Directory Split이 된 문자열 배열을 종합해 경로 생성 ( 1부터 루프를 시작하는 이유는 맨 앞 /(슬래쉬) 때문임 )
        for (int i = 1; i < (aStrSplitName.Length - 1); i++)
        {
            strAccessiblePath += ("/" + aStrSplitName[i]);
            if (!Directory.Exists(strAccessiblePath))
            {
                Directory.CreateDirectory(strAccessiblePath);
            }
        }

        return strAccessiblePath;
    }
}

public class CsHttpDownload : MonoBehaviour
{

    public CsHttpDownload()
    {
    }


    public CsDownloadState FileDownload(string url, string pathName, SuccessDelegate dlgtSuccess, FailDelegate dlgtFail)
    {
        CsDownloadState state = new CsDownloadState(url, pathName, dlgtSuccess, dlgtFail);
        StartCoroutine(state.Load());
        return state;
    }
}
