/// <summary>
/// 学年，数值就是学期序号
/// </summary>
public enum SchoolYear
{
    第一学年 = 1,
    第二学年 = 2,
    第三学年 = 3,
    第四学年 = 4
}
