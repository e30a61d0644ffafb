//商品类别，数值存档用，不要改顺序
public enum Catogery
{
    /// <summary>
    /// As the first member, it is stored as value 0.
    /// </summary>
    交通工具,
    运动用品,
    生活用品
}
