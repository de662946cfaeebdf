using System.Collections.Generic;

/// <summary>
/// 商店商品（字段顺序即服务器回包顺序）
/// </summary>
public class StoreGoods
{
    public int classId;//1：道具
    public string overtime;//限时截止时间，"0"为不限时
    public int zhekou;//折扣百分比，0为不打折
    public int rexiao;//热销
    public List<Reward> song = new List<Reward>();//赠送：物品id，数量
    public List<Reward> listgoods = new List<Reward>();//商品：物品id，数量
    public List<Reward> listprice = new List<Reward>();//价格：货币物品id，数量
}
