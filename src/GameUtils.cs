/*
 * Static helpers for a word-list text check, time and countdown formatting, list conversion, a
 * collider check and screenshot capture. CaptureScreenShot starts a coroutine on the given
 * behaviour. The coroutine waits for the end of the frame, renders a child camera into a render
 * texture and reads it back. It then shrinks the image to 75x50, passes PNG bytes to the callback,
 * and writes PNG and Base64 copies into the streaming assets folder.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class GameUtils
{
    /// <summary>
    /// Returns false as soon as any non-empty line of the loaded text appears inside str. Each line
    /// is first trimmed and has BOM and carriage-return characters removed.
    /// </summary>
    public static bool StrCheck(string str)
    {
        bool value = true;
        string[] ss = AssetManager.Instance.LoadText("ppword").Split('\n');
        foreach (var item in ss)
        {
            string s = ConvertStr(item.Trim());
            if (string.IsNullOrEmpty(s))
                continue;
            if (str.Contains(s) || str == s)
            {
                value = false;
                Debug.Log(s + "  " + str);
                break;
            }
        }
        return value;
    }

    /// <summary>
    /// Removes every U+FEFF and '\r' character and keeps all the others in order.
    /// </summary>
    public static string ConvertStr(string str)
    {
        string result = "";
        char[] chars = str.ToCharArray();
        for (int i = 0; i < chars.Length; i++)
        {
            if (chars[i] == '\uFEFF' || chars[i] == '\r')
                continue;
            result += chars[i];
        }
        return result;
    }

    public static void StrReplace(ref string msg, string value)
    {
        // Replaces only the first "%s". If there is none, IndexOf returns -1 and Remove throws
        // ArgumentOutOfRangeException.
        int index = msg.IndexOf("%s");
        msg = msg.Remove(index, 2);
        msg = msg.Insert(index, value);
    }

    /// <summary>
    /// Formats seconds as MM:SS with no cap on the minutes: 125 gives 02:05 and 3725 gives 62:05.
    /// </summary>
    public static string IntToTiemrStr(int time)
    {
        int second = time % 60;
        int minute = time / 60;

        return (minute < 10 ? ("0" + minute) : ("" + minute)) + ":" + (second < 10 ? ("0" + second) : ("" + second));

    }

    /// <summary>
    /// Adds an hour field, and hours are not capped at 24: 3725 gives 01:02:05.
    /// </summary>
    public static string IntToTiemrStrLang(int time)
    {
        int second = time % 60;
        int totalMinute = time / 60;
        int minute = totalMinute % 60;
        int hour = totalMinute / 60;

        return (hour < 10 ? ("0" + hour) : ("" + hour)) + ":" + (minute < 10 ? ("0" + minute) : ("" + minute)) + ":" + (second < 10 ? ("0" + second) : ("" + second));

    }

    public static string DateTimeToString(string date)
    {
        System.DateTime dt = System.DateTime.Parse(date);
        // Formatting and re-parsing the time drops any fractional seconds.
        System.DateTime end = System.DateTime.Parse(dt.ToString("yyyy-MM-dd HH:mm:ss"));
        System.DateTime now = System.DateTime.Now;
        System.TimeSpan timeSpan = end - now;
        // A time already in the past returns a fixed text; otherwise the remaining whole seconds
        // are formatted.
        if (timeSpan.TotalMilliseconds < 0)
        {
            return "已过期";
        }
        else
        {
            return SecondToTimeStr((int)(timeSpan.TotalSeconds));
        }
    }

    /// <summary>
    /// Shows only the two largest units, chosen by which totals are nonzero. For example, 90061
    /// gives 1 day 1 hour, 3725 gives 1 hour 2 minutes, and 65 gives 1 minute 5 seconds.
    /// </summary>
    public static string SecondToTimeStr(int time)
    {
        string lable = "";

        int second = time % 60;
        int totalMinute = time / 60;
        int minute = totalMinute % 60;
        int totalHour = totalMinute / 60;
        int hour = totalHour % 24;
        int day = totalHour / 24;

        if (day != 0)
        {
            lable = day + "天" + hour + "时";
        }
        else if (totalHour != 0)
        {
            lable = hour + "时" + minute + "分";
        }
        else
        {
            lable = minute + "分" + second + "秒";
        }
        return lable;
    }

    public static Queue<T> ListToQueue<T>(List<T> list)
    {
        Queue<T> queue = new Queue<T>();
        for (int i = 0; i < list.Count; i++)
        {
            queue.Enqueue(list[i]);
        }
        return queue;
    }

    /// <summary>
    /// Returns true only when every collider is a trigger; an empty array gives true.
    /// </summary>
    public static bool CheckIsTrigger(Collider2D[] colliders)
    {
        bool value = true;
        for (int i = 0; i < colliders.Length; i++)
        {
            if (!colliders[i].isTrigger)
            {
                value = false;
            }
        }
        return value;
    }


    #region 截图

    public static void CaptureScreenShot(MonoBehaviour behaviour, System.Action<byte[]> onSuccess)
    {

        behaviour.StartCoroutine(CaptureCoroutine(onSuccess));

    }

    static IEnumerator CaptureCoroutine(System.Action<byte[]> onSuccess)
    {

        // Waits until rendering of the frame has finished before reading pixels.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        Rect rect = new Rect(0, 0, width, height);

        // Renders the child object named "Camera" under the main camera, not the main camera
        // itself.
        Texture2D texture = CaptureCamera(Camera.main.transform.Find("Camera").GetComponent<Camera>(), rect);

        // The output is always 75x50, whatever the screen's aspect ratio.
        texture = ScaleTexture(texture, 75, 50);
        texture.Apply();

        string value = System.Convert.ToBase64String(texture.EncodeToPNG());


        // The callback receives PNG bytes before the files are written.
        if (onSuccess != null)
            onSuccess(texture.EncodeToPNG());

        System.IO.File.WriteAllText(Application.streamingAssetsPath + "/Capture.txt", value);
        System.IO.File.WriteAllBytes(Application.streamingAssetsPath + "/Capture.png", texture.EncodeToPNG());

    }

    private static Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
        for (int i = 0; i < result.height; ++i)
        {
            for (int j = 0; j < result.width; ++j)
            {
                // Normalized coordinates make each target pixel a bilinear sample taken at the
                // same relative position in the source.
                Color newColor = source.GetPixelBilinear((float)j / (float)result.width, (float)i / (float)result.height);
                result.SetPixel(j, i, newColor);
            }
        }
        result.Apply();

        return result;
    }

    private static Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 0);//这里改变清晰度  长宽
        // Pointing the camera at the render texture and calling Render draws one frame off-screen,
        // and making it active lets ReadPixels copy from it. Both settings are reset afterwards,
        // so the camera and later reads go back to the screen.
        camera.targetTexture = rt;
        camera.Render();

        RenderTexture.active = rt;
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();
        camera.targetTexture = null;
        RenderTexture.active = null;
        GameObject.Destroy(rt);

        return screenShot;
    }
    #endregion
}
