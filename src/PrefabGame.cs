/*
 * Object pool and prefab registry. Init records each child by name as a template and deactivates
 * this object, so templates and copies parked under it stay inactive. InitPool pre-creates
 * poolCount copies for each PoolInfo. Get hands out a queued copy or instantiates a new one, and
 * PushBackPool parks an object back here or destroys it when no pool has that name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PrefabGame : SingletonMono<PrefabGame> {
	bool isInit = false;
    bool isInitPool = false;

    public List<PoolInfo> PoolInfoList = new List<PoolInfo>();

    public Dictionary<string, GameObject> prefabDic = new Dictionary<string, GameObject>();

    public Dictionary<string, Queue<GameObject>> dicPool = new Dictionary<string, Queue<GameObject>>();

    void OnDrawGizmosSelected()
    {
        if (!Application.isPlaying)
        {            
        }
    }
	void Start()
	{
		Init();
		InitPool();
	}

	public void Init()
	{
		if (isInit==false)
		{
			isInit = true;
		}
		else
		{
			return;
		}
		// For check in game
		for (int i = 0; i < transform.childCount; i++)
		{
            // Dictionary.Add throws if two children share a name.
            prefabDic.Add(transform.GetChild(i).name, transform.GetChild(i).gameObject);
		}

		gameObject.SetActive(false);
	}

    public void InitPool()
    {
        if (isInitPool == false)
        {
            isInitPool = true;
        }
        else
        {
            return;
        }
        // For check in game
        InitPool(PoolInfoList);
    }

    void InitPool(List<PoolInfo> list)
    {
        // For check in game
        foreach (PoolInfo poolInfo in list)
        {
            if (!prefabDic.ContainsKey(poolInfo.item.name))
            {
                prefabDic.Add(poolInfo.item.name, poolInfo.item);
            }

            string namePool = poolInfo.item.name;

            Queue<GameObject> q = new Queue<GameObject>();
            // A second PoolInfo with the same item name throws here.
            dicPool.Add(namePool, q);

            for (int i = 0; i < poolInfo.poolCount; i++)
            {
                GameObject pushItem = Instantiate(poolInfo.item, transform);
                // Copies are renamed to the pool key, dropping the Instantiate suffix, so
                // item.name can be passed back to PushBackPool.
                pushItem.name = namePool;
                q.Enqueue(pushItem);
            }
        }
    }

    public static void PushBackPool(GameObject item, string name)
    {
        // Moving the object under the inactive pool root hides it even before SetActive runs.
        item.transform.parent = SingletonMono<PrefabGame>.Instance.transform;
        item.gameObject.SetActive(false);

        if (SingletonMono<PrefabGame>.Instance.dicPool.ContainsKey(name))
        {
            SingletonMono<PrefabGame>.Instance.dicPool[name].Enqueue(item);
        }
        else
        {
            Destroy(item);
        }
    }

    public static T Get<T>(string name, Transform parent = null)
    {
        if (SingletonMono<PrefabGame>.Instance.prefabDic.ContainsKey(name))
        {
            GameObject item = null;

            if (SingletonMono<PrefabGame>.Instance.dicPool.ContainsKey(name)
                && SingletonMono<PrefabGame>.Instance.dicPool[name].Count > 0)
            {
                item = SingletonMono<PrefabGame>.Instance.dicPool[name].Dequeue();
                item.transform.parent = parent;
            }
            else
            {
                item = Instantiate(SingletonMono<PrefabGame>.Instance.prefabDic[name], parent);
                item.name = name;
            }

            item.gameObject.SetActive(true);
            // Activated whether pooled or new. An unknown name logs an error and returns default,
            // which is null for component types.
            return item.GetComponent<T>();
        }
        else
        {
            Debug.LogError("Not found " + name);
            return default(T);
        }
    }    
}
