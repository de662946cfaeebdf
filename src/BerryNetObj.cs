/*
 * Runs HTTP requests as coroutines on a persistent, lazily created GameObject. For a POST, the
 * object from getParams is wrapped in MessageData and serialized as the body; a GET sends no body.
 * The finished WWW hands its bytes to onResponse, or a prefixed error text to onErrorResponse.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 网络请求：请求体以MessageData字节发出（MessageData、int或bean），回包字节交给回调
/// 请求在协程里跑，和BerryNet一样用WWW
/// </summary>
public class BerryNetObj : MonoBehaviour
{
    private static BerryNetObj instance;

    public static BerryNetObj Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("BerryNetObj");
                // DontDestroyOnLoad keeps the host object across scene loads, so request
                // coroutines running on it are not stopped by a scene change.
                DontDestroyOnLoad(go);
                instance = go.AddComponent<BerryNetObj>();
            }
            return instance;
        }
    }

    /// <summary>
    /// POST：getParams返回的对象写成MessageData字节作为请求体
    /// </summary>
    public void HttpPostBytes(string url, Action<byte[]> onResponse, Action<string> onErrorResponse, Func<object> getParams)
    {
        StartCoroutine(Request(url, onResponse, onErrorResponse, getParams));
    }

    /// <summary>
    /// GET
    /// </summary>
    public void HttpGetBytes(string url, Action<byte[]> onResponse, Action<string> onErrorResponse)
    {
        StartCoroutine(Request(url, onResponse, onErrorResponse, null));
    }

    private IEnumerator Request(string url, Action<byte[]> onResponse, Action<string> onErrorResponse, Func<object> getParams)
    {
        WWW www = getParams == null ? new WWW(url) : new WWW(url, ToBytes(getParams()));
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            onResponse(www.bytes);
        }
        else
        {
            onErrorResponse("请求错误！\n" + www.error);
        }
    }

    private static byte[] ToBytes(object body)
    {
        // A MessageData body is sent as it is; any other object becomes the single entry of a new
        // MessageData.
        MessageData data = body as MessageData;
        if (data == null)
        {
            data = new MessageData();
            data.AddObject(body);
        }
        return data.ToDataBytes();
    }
}
