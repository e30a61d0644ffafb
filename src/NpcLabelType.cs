public enum NpcLabelType
{
    Character,
    Item
}
