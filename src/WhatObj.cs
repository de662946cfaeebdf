/// <summary>
/// 子节点发给父节点的消息：1 休眠msg毫秒后再执行下一个子节点，2 等待，3 继续
/// </summary>
public class WhatObj
{
    public int what;

    public object msg;
}
