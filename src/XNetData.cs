/// <summary>
/// 网络数据的命名空间：旧界面以 using XNetData 引入，所用的数据类都在全局命名空间
/// </summary>
namespace XNetData
{
}
