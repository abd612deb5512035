/*
 * Keeps named pools of inactive GameObjects under one container object. Pools are registered from
 * Resources (key "folder/name") or from asset bundles (key "bundle:asset"), each with a function
 * that builds a new deactivated instance. PopObject hands out an instance, optionally returning it
 * automatically after a lifetime, and PushObject deactivates it and puts it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameObjectPoolManager : MonoBehaviour 
{
    public Transform containerTransform { get; private set; }

    private Dictionary<string, CObjectPool<GameObject>> _dicPool;
    /// <summary>
    /// Maps each handed-out object with a lifetime to the coroutine that will push it back, so a
    /// later pop or push can cancel that timer.
    /// </summary>
    private Dictionary<GameObject, Coroutine> _dicCoroutine = new Dictionary<GameObject, Coroutine>();
    public void Awake()
    {
        _dicPool = new Dictionary<string, CObjectPool<GameObject>>();

        // Awake must run before any pool is added, as the pool dictionary is created here; the
        // container is a new root object named PoolingObjects.
        containerTransform = new GameObject("PoolingObjects").transform;
    }

    /// <summary>
    /// 객체풀을 추가하는 함수
    /// </summary>
    /// <param name="key">오브젝트 풀 키</param>
    /// <param name="creationCount">초기 생성 수</param>
    /// <param name="createFunction">생성 함수. null이면 리소스로 부터 로드</param>
    private void AddObjectPool(string key, int creationCount, Func<GameObject> createFunction = null)
    {
        // A key that already exists is ignored, so the first registration's creation function
        // stays in use.
        if (_dicPool.ContainsKey(key))
        {
            return;
        }

        if (createFunction != null)
        {
            _dicPool.Add(key, new CObjectPool<GameObject>(creationCount, createFunction));
        }
        else
        {
            _dicPool.Add(key, new CObjectPool<GameObject>(creationCount, () =>
            {
                // Without a creation function the key itself is the Resources path loaded for each
                // new instance.
                GameObject obj = Instantiate(Resources.Load<GameObject>(key));
                obj.transform.SetParent(containerTransform);
                obj.SetActive(false);
                obj.name = key;

                return obj;
            }));
        }
    }

    public void AddObjectPoolByResources(string resourcePath ,int creationCount)
    {
        GameObject[] arr = Resources.LoadAll<GameObject>(resourcePath);

        for(int i = 0; i < arr.Length; i++)
        {
            // Keys are the folder path plus each asset's name, matching the Resources path the
            // default creator loads.
            string assetPath = resourcePath + "/" + arr[i].name;
            AddObjectPool(assetPath , creationCount);
        }


    }


    /// <summary>
    /// 에셋번들을 통해 풀 생성. Key는 서버에서 호출시 번들명만 주면 에셋 이름까지 추가해서 Key 업데이트
    /// </summary>
    public void AddObjectPoolByAssetBundle(string bundleName, int creationCount)
    {
        AssetBundle bundle = Config.instance.GetAssetBundle(bundleName);
        GameObject[] arr = bundle.LoadAllAssets<GameObject>();
        for (int i = 0; i < arr.Length; i++)
        {
            string key = bundleName + ":" + arr[i].name;
            // All assets are loaded here just to read their names; the string overload loads the
            // prefab again through Config each time an instance is built.
            AddObjectPoolByAssetBundle(bundleName, arr[i].name, creationCount);
        }
	}

    public void AddObjectPoolByAssetDatabase(string bundleName, int creationCount)
    {
    }

    public IEnumerator AddObjectPoolByAssetBundleAsync(string bundleName, int creationCount)
    {
        AssetBundle bundle = Config.instance.GetAssetBundleFromDic(bundleName);
        
        AssetBundleRequest resReq = bundle.LoadAllAssetsAsync<GameObject>();
        yield return resReq;
        // The async version instead instantiates the loaded asset objects directly.
        for(int i = 0; i < resReq.allAssets.Length; i++)
            AddObjectPoolByAssetBundle(bundleName, (GameObject)resReq.allAssets[i], creationCount);
    }

    public void AddObjectPoolByAssetBundle(string bundleName, GameObject gmObj, int creationCount)
    {
        string key = bundleName + ":" + gmObj.name;
        AddObjectPool(key, creationCount, () =>
        {
            GameObject obj = Instantiate(gmObj);
            obj.transform.SetParent(containerTransform);
            obj.SetActive(false);
            obj.name = key;
            return obj;
        });
    }

    public void AddObjectPoolByAssetBundle(string bundleName, string assetName, int creationCount)
    {
        string key = bundleName + ":" + assetName;
        AddObjectPool(key, creationCount, () =>
        {
            GameObject prefab = Config.instance.LoadBundleAsset<GameObject>(bundleName, assetName);
            GameObject obj = Instantiate(prefab);
            obj.transform.SetParent(containerTransform);
            obj.SetActive(false);
            obj.name = key;
            return obj;
        });
    }

    public void RemoveObjectPool(string key)
    {
        if (!_dicPool.ContainsKey(key))
        {
            return;
        }

        GameObject gmObj = null;

        // Only objects currently in the pool are destroyed; ones handed out stay in the scene.
        while (_dicPool[key].Count > 0)
        {
            gmObj = _dicPool[key].Pop();
            Destroy(gmObj);
        }

        _dicPool.Remove(key);
    }

    public GameObject PopObject(string key, float lifetime = 0, bool activate = true)
    {
        if (!_dicPool.ContainsKey(key))
        {
            return null;
        }
        

        GameObject returnObject = _dicPool[key].Pop();

        if (returnObject == null)
        {
            Debug.Log(key + " :: NULL");
            return null;
        }
        returnObject.SetActive(activate);
        // The world position is reset to the origin, so callers place the object after popping it.
        returnObject.transform.position = Vector3.zero;
        returnObject.transform.rotation = new Quaternion();

        if (lifetime > 0)
        {
            // An object already on a timer has that timer cancelled before the new lifetime
            // starts.
            if (_dicCoroutine.ContainsKey(returnObject))
            {
                Coroutine co = _dicCoroutine[returnObject];
                StopCoroutine(co);
                _dicCoroutine.Remove(returnObject);
            }

            _dicCoroutine.Add(returnObject, StartCoroutine(PushObjectAfterTime(key, returnObject, lifetime)));
        }

        return returnObject;
    }

    public void PushObject(string key, GameObject pushObject)
    {
        if (!_dicPool.ContainsKey(key) || pushObject == null)
        {
            return;
        }

        // Pushing by hand cancels any pending lifetime timer so the object is not pushed twice.
        if (_dicCoroutine.ContainsKey(pushObject))
        {
            Coroutine co = _dicCoroutine[pushObject];
            StopCoroutine(co);
            _dicCoroutine.Remove(pushObject);
        }

        pushObject.SetActive(false);
        pushObject.transform.SetParent(containerTransform);
        _dicPool[key].Push(pushObject);

    }

    public bool ContainsKey(string key)
    {
        return _dicPool.ContainsKey(key);
    }

    IEnumerator PushObjectAfterTime(string key, GameObject pushObject, float time)
    {
        yield return new WaitForSeconds(time);
        // The key given at pop time decides which pool the object returns to.
        PushObject(key, pushObject);
    }
}
