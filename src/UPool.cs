/*
 * Pools GameObjects per prefab. Spawn reuses the oldest stored instance or instantiates a new one,
 * then records it as in use along with its prefab. Recycle deactivates the object and stores it
 * under that prefab. Instance finds or creates a GameObject named UPool that carries this
 * component.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

public class UPool : MonoBehaviour
{
	private static UPool        _instance;

	private Dictionary<GameObject, List<GameObject>> storeList = new Dictionary<GameObject, List<GameObject>>();

	private Dictionary<GameObject, GameObject> go2prefab = new Dictionary<GameObject, GameObject>();

	private List<GameObject> usingObjs = new List<GameObject>();

	public static UPool Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go= GameObject.Find("UPool");
				if (go==null){
					go=new GameObject("UPool");
				}
				_instance = go.GetComponent<UPool>();
				if (!_instance) _instance = go.AddComponent<UPool>();
			}

			return _instance;
		}
	}

	public GameObject Spawn(GameObject prefab)
	{
		GameObject    go = null;
		List<GameObject> goList;
		storeList.TryGetValue(prefab, out goList);
		if (goList != null)
		{
			if (goList.Count > 0)
			{
				go = goList[0];
				goList.RemoveAt(0);
			}
		}

		// A stored instance destroyed elsewhere fails Unity's null test, so a fresh one is
		// instantiated.
		if (!go||go.ToString()=="null")
		{
			go = Instantiate(prefab);
		}

		usingObjs.Add(go);
		go2prefab.Add(go, prefab);
		// Reused instances come back still inactive, as Recycle left them.
		return go;
	}

	public void Recycle(GameObject go)
	{
		if(go!=null)go.SetActive(false);
		if (usingObjs.Contains(go))
		{
			GameObject tempPrefab = go2prefab[go];
			go2prefab.Remove(go);
			usingObjs.Remove(go);
			List<GameObject> goList;
			storeList.TryGetValue(tempPrefab, out goList);
			if (go != null)
			{
				if (goList == null)
				{
					goList = new List<GameObject>();
					storeList.Add(tempPrefab, goList);
				}
				goList.Add(go);
			}
		}
		else if(go!=null)
		{
			// Objects this pool did not spawn are destroyed instead of stored.
			Destroy(go);
		}
	}

	public void RecycleAll()
	{
		// The list is copied first because Recycle removes entries from usingObjs during the loop.
		List<GameObject> temp = new List<GameObject>(usingObjs);
		temp.ForEach(x => { Recycle(x); });
		usingObjs.Clear();
	}

	protected void OnDestroy()
	{
		// Recycling first moves in-use objects into storeList, so the loop below destroys them
		// too.
		RecycleAll();
		foreach (var list in storeList.Values)
		{
			list.ForEach(x => { Destroy(x); });
		}
		storeList.Clear();
		go2prefab.Clear();
	}
}
