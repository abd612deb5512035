using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 세션 동안 유지되는 이펙트/드롭 아이템 오브젝트 풀. Intro 가 한 번 만들고 불러올 목록을 채운다.
/// </summary>
public class ResourceContainer : MonoBehaviour
{
    public class LoadTag
    {
        public string name;
        public int count;

        public LoadTag(string sName, int nCount)
        {
            name = sName;
            count = nCount;
        }
    }

    public static ResourceContainer Instance { get; private set; }

    public GameObjectPoolManager GameObjectPoolManager { get; private set; }
    public List<LoadTag> BundleLoadTagList = new List<LoadTag>();
    public List<LoadTag> ResourcesLoadTagList = new List<LoadTag>();

    void Awake()
    {
        Instance = this;
        GameObjectPoolManager = gameObject.AddComponent<GameObjectPoolManager>();
        // 풀 오브젝트들도 세션 동안 유지되도록 컨테이너 아래에 둔다
        GameObjectPoolManager.containerTransform.SetParent(transform);
        DontDestroyOnLoad(gameObject);
    }

    void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
