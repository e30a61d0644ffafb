public enum PackageFor
{
    ForKuaibao,
    For4399
}
