/// <summary>
/// 接收器：接收频道ReceiveID上触发器的状态，按ReceiveStatus的规则开关
/// </summary>
public interface IItemReceiverListener
{
    int ReceiveID { get; }

    ReceiveStatus ReceiveStatus { get; }

    /// <summary>
    /// Passes one channel's trigger state; ReceiveStatus decides how states combine.
    /// </summary>
    void ReceiveMessage(int receiveID, bool value);
}
