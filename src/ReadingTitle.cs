//读书称号，数值就是给的魅力
public enum ReadingTitle
{
    无,
    小有所学,
    识字知书,
    博闻强识,
    学富五车,
    博古通今
}
