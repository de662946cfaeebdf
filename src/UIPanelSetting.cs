/*
 * Settings panel with a quit button and two switches, audio and auto-save. Each switch is drawn by
 * moving its "Image" child to x -83.2 when on and to 83.2 when off. Auto-save is stored through
 * ChartManager under "setatuosave" as the string that bool.ToString produces. Audio state is read
 * from and written to AudioManager. OnPanelRefersh shows money_one in uIText.
 */
using UnityEngine.UI;

public class UIPanelSetting : UIPanelExtension
{
   public Button buttonAudio;
   public Button buttonAutoSave;
   public UIText uIText;
    /// <summary>
    /// Local copy of the stored flag, reloaded on each display and flipped on each click.
    /// </summary>
    private bool isAutoSave = false;
    public Button button;

   public override void OnPanelCreate()
   {
        base.OnPanelCreate();
        button.onClick.AddListener(() => {
            UnityEngine.Application.Quit();
        });

        buttonAudio.onClick.AddListener(() => {
            OnBtnAudio();
        });

        buttonAutoSave.onClick.AddListener(() => {
            OnBtnAutoSave();
        });
        // Stores "False" when no value is saved yet, so that bool.Parse in OnPanelDisplay gets a
        // value it accepts.
        if (ChartManager.Instance.GetSetingValue("setatuosave") == "")
        {
            ChartManager.Instance.PutAndSaveSetingValue("setatuosave", false.ToString());
        }
    }

   public override void OnPanelDisplay()
   {
        base.OnPanelDisplay();
        var autoSave = ChartManager.Instance.GetSetingValue("setatuosave");
        isAutoSave = bool.Parse(autoSave);
        UnityEngine.Debug.LogError("初始化设置" + autoSave);
        // Stored values come from bool.ToString, so the "on" case is the string "True".
        if (autoSave == true.ToString())
        {
            buttonAutoSave.transform.Find("Image").GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = new UnityEngine.Vector3(-83.2f, 0, 0);
        }
        else
        {
            buttonAutoSave.transform.Find("Image").GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = new UnityEngine.Vector3(83.2f, 0, 0);
        }

        if (AudioManager.audioStauts)
        {
            buttonAudio.transform.Find("Image").GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = new UnityEngine.Vector3(-83.2f, 0, 0);
        }
        else
        {
            buttonAudio.transform.Find("Image").GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = new UnityEngine.Vector3(83.2f, 0, 0);
        }
    }

   public override void OnPanelRefersh()
   {
        base.OnPanelRefersh();
        uIText.text = XUserInfoManager.XUserInfo.money_one + "";
   }

   public override void OnPanelShut()
   {
        base.OnPanelShut();
   }

    private void OnBtnAudio()
    {
        // The knob position comes from audioStauts as read after SetAudioStatus, so it matches the
        // state AudioManager ended in.
        AudioManager.Instance.SetAudioStatus(!AudioManager.audioStauts);
        if (AudioManager.audioStauts)
        {
            buttonAudio.transform.Find("Image").GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = new UnityEngine.Vector3(-83.2f, 0, 0);
        }
        else
        {
            buttonAudio.transform.Find("Image").GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = new UnityEngine.Vector3(83.2f, 0, 0);
        }
    }
    private void OnBtnAutoSave()
    {
        isAutoSave = !isAutoSave;
        // isAutoSave + "" writes "True" or "False", the same form that OnPanelDisplay parses and
        // compares.
        ChartManager.Instance.PutAndSaveSetingValue("setatuosave", isAutoSave + "");
        if (isAutoSave)
        {
            buttonAutoSave.transform.Find("Image").GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = new UnityEngine.Vector3(-83.2f, 0, 0);
        }
        else
        {
            buttonAutoSave.transform.Find("Image").GetComponent<UnityEngine.RectTransform>().anchoredPosition3D = new UnityEngine.Vector3(83.2f, 0, 0);
        }
    }
}
