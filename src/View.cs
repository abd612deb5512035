using UnityEngine;

/// <summary>
/// 씬의 뷰. 서버와의 통신은 Awake에서 만든 컨트롤러(IViewController)가 맡는다.
/// </summary>
public abstract class View : MonoBehaviour
{
    public virtual IViewController Controller { get; protected set; }

    public virtual void Awake()
    {
    }
}
