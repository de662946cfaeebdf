using System.Collections.Generic;
using XNetData;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// 邮件
/// </summary>
public class UIMainEmailWindow : HWindowBase
{
    public UIListView list_email;
    public UIEmailContentPanel uimainemailwindow;
    private Email currentEmail;
    List<Email> emails = new List<Email>();
}
