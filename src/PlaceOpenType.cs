public enum PlaceOpenType
{
    Always,
    Day
}
