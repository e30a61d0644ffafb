public enum OptionConditionType
{
    NoCondition,
    OnePropertise,
    TwoPropertise,
    SpecialEvent,
    OtherCharacterRelationShip
}
