using System;
using UnityEngine;

public class UICreator
{
    private GameObject ojUI;

    public GameObject createUI(Transform parent, string UIPrefabName)
    {
        float realtimeSinceStartup = Time.realtimeSinceStartup;
        if (GameController.isLog)
        {
            Debug.Log("resouce load start time:" + realtimeSinceStartup);
        }
        UnityEngine.Object @object = Resources.Load(UIPrefabName, typeof(GameObject));
        if (GameController.isLog)
        {
            Debug.Log(string.Concat(new object[]
            {
                "resouce load end time:",
                Time.realtimeSinceStartup,
                " | time:",
                Time.realtimeSinceStartup - realtimeSinceStartup
            }));
        }
        if (@object == null)
        {
            Debug.LogWarning("forget make a " + UIPrefabName + " prefab in Resources folder");
            return null;
        }
        realtimeSinceStartup = Time.realtimeSinceStartup;
        if (GameController.isLog)
        {
            Debug.Log("Instantiate start time:" + realtimeSinceStartup);
        }
        this.ojUI = (UnityEngine.Object.Instantiate(@object) as GameObject);
        if (GameController.isLog)
        {
            Debug.Log(string.Concat(new object[]
            {
                "Instantiate end time:",
                Time.realtimeSinceStartup,
                " | time:",
                Time.realtimeSinceStartup - realtimeSinceStartup
            }));
        }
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
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
