using UnityEngine;

/// <summary>
/// 钥匙：角色可以拿在身上的道具
/// </summary>
public class KeyItem : MonoBehaviour
{
}
