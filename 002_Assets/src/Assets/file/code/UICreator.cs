/*
 * Loads a UI prefab from Resources, or takes one directly, instantiates it and parents it under a
 * given transform, logging load and instantiate times when logging is on. Only the most recently
 * created object is kept, so desdroyUI destroys that one, then unloads unused assets and forces a
 * garbage collection.
 */
using System;
using UnityEngine;

public class UICreator
{
    private GameObject ojUI;

    public GameObject createUI(Transform parent, string UIPrefabName)
    {
        float startTime = Time.realtimeSinceStartup;
        if (GameController.isLog)
        {
            Debug.Log("resouce load start time:" + startTime);
        }
        // A null result means there is no prefab at that path; the caller gets null and has to
        // handle it.
        UnityEngine.Object prefab = Resources.Load(UIPrefabName, typeof(GameObject));
        if (GameController.isLog)
        {
            Debug.Log(string.Concat(new object[]
            {
                "resouce load end time:",
                Time.realtimeSinceStartup,
                " | time:",
                Time.realtimeSinceStartup - startTime
            }));
        }
        if (prefab == null)
        {
            Debug.LogWarning("forget make a " + UIPrefabName + " prefab in Resources folder");
            return null;
        }
        startTime = Time.realtimeSinceStartup;
        if (GameController.isLog)
        {
            Debug.Log("Instantiate start time:" + startTime);
        }
        this.ojUI = (UnityEngine.Object.Instantiate(prefab) as GameObject);
        if (GameController.isLog)
        {
            Debug.Log(string.Concat(new object[]
            {
                "Instantiate end time:",
                Time.realtimeSinceStartup,
                " | time:",
                Time.realtimeSinceStartup - startTime
            }));
        }
        if (this.ojUI != null)
        {
            // Setting transform.parent directly keeps the object's world position.
            this.ojUI.transform.parent = parent;
        }
        else
        {
            Debug.LogWarning("create " + parent.name + " UI failed");
        }
        return this.ojUI;
    }

    public GameObject createUI(Transform parent, GameObject uiPrefab)
    {
        this.ojUI = (UnityEngine.Object.Instantiate(uiPrefab) as GameObject);
        if (this.ojUI != null)
        {
            this.ojUI.transform.parent = parent;
        }
        else
        {
            Debug.LogWarning("create " + parent.name + " UI failed");
        }
        return this.ojUI;
    }

    public void desdroyUI()
    {
        UnityEngine.Object.Destroy(this.ojUI);
        this.ojUI = null;
        // Unloading after the destroy lets the prefab's assets be freed once nothing references
        // them.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
