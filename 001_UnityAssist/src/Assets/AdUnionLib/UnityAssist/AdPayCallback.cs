/*
 * Receives payment results from the native side as comma-separated strings and passes the third
 * field of a successful result to a one-shot callback registered through SetCallback. Instance
 * stays null until Awake has run on an added component.
 */
using System;
using UnityEngine;


// 支付的回调
public class AdPayCallback : MonoBehaviour
{
    private Action<string> callback;
    private static AdPayCallback mInstance;

    public static AdPayCallback Instance { get { return mInstance; } }

    void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void handleResult(string result)
    {
        Debug.Log("+++AdPayCallback handleResult: " + result);
        if (!string.IsNullOrEmpty(result))
        {
            string[] arr = result.Split(',');

            //判断返回的结果是否是成功的，支付是统一返回1
            if (arr[0].Equals("1"))
            {
                Debug.Log("+++AdPayCallback payid : " + arr[1]);
                Debug.Log("+++AdPayCallback payStr : " + arr[2]);
                if (callback != null)
                {
                    callback(arr[2]);
                    // Clearing the callback makes it fire at most once, so each new purchase needs
                    // a fresh SetCallback.
                    callback = null;
                }
            }

        }
    }


    public void SetCallback(Action<string> action)
    {
        callback = action;
    }

}
