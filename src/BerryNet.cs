/*
 * Runs HTTP requests through Unity's WWW class as coroutines: POST with form fields or a raw byte
 * body, and GET, returning either text or the whole WWW object. Each method yields the WWW until
 * it finishes, then calls the success callback when error is null or empty, and the error callback
 * otherwise. Nothing is sent until the enumerator is driven, for example by StartCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System;
public class BerryNet
{
    /// <summary>
    /// GetParams runs only when the coroutine first advances, so the form takes the dictionary's
    /// values at that moment, not at call time.
    /// </summary>
    public IEnumerator OnPost(string url, Action<string> OnResponse, Action<string> OnErrorResponse, Func<Dictionary<string, string>> GetParams)
    {
        WWWForm form = new WWWForm();
        Dictionary<string, string> dictionary = GetParams();
        foreach (string key in dictionary.Keys)
        {
            form.AddField(key, dictionary[key]);
        }
        WWW www = new WWW(url, form);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                OnResponse(www.text);
            }
            else
            {
                OnErrorResponse(www.error);
            }
        }
    }
    /// <summary>
    /// The byte array is sent as the POST body unchanged, and success passes the whole WWW so
    /// callers can read its bytes.
    /// </summary>
    public IEnumerator OnPostBytes(string url, Action<WWW> OnResponse, Action<string> OnErrorResponse, Func<byte[]> GetParams)
    {
        byte[] postData = GetParams();
        WWW www = new WWW(url, postData);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                Debug.Log("接受数据包大小：" + www.bytes.Length);
                OnResponse(www);
            }
            else
            {
                OnErrorResponse("请求错误！\n" + www.error);
                Debug.Log(www.error + url);
                // On failure this method also logs the error with the URL and opens a dialog
                // through UITipsWindow.Instance, besides calling the error callback.
                UITipsWindow.Instance.ShowDialog("请求错误", true);
            }
        }
    }
    public IEnumerator OnGet(string url, Action<string> OnResponse, Action<string> OnErrorResponse)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                OnResponse(www.text);
            }
            else
            {
                OnErrorResponse(www.error);
            }
        }
    }
    /// <summary>
    /// Unlike OnGet, failure here prefixes the error message, but it adds no log or dialog as
    /// OnPostBytes does.
    /// </summary>
    public IEnumerator OnGetBytes(string url, Action<WWW> OnResponse, Action<string> OnErrorResponse)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                Debug.Log("接受数据包大小：" + www.bytes.Length);
                OnResponse(www);
            }
            else
            {
                OnErrorResponse("请求错误！\n" + www.error);
            }
        }
    }
}
