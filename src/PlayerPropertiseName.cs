public enum PlayerPropertiseName
{
    Charm,
    WillPower,
    Lucky,
    Wisdom,
    Skills,
    CharacterRelationship
}
