/// <summary>
/// The player's stats, in the order that UpgradeBox's buttons pass as ints.
/// </summary>
public enum StatType
{
    health,
    hunger,
    energy,
    damage,
    armor,
    regenHp
}
