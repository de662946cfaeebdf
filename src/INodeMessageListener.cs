/// <summary>
/// Receives WhatObj messages, the type event nodes send to their parent.
/// </summary>
public interface INodeMessageListener
{
    void ReceiveMessage(WhatObj whatObj);
}
