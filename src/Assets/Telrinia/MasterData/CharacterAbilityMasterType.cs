/*
 * Abilities numbered 0 to 11. Most come as Self and All pairs, while AllExpUp and
 * SelfPowerUpWhenHalfHP have no counterpart.
 */
namespace Telrinia
{
    /// <summary>
    /// 騎士の特性。Self* は自分だけ、All* は画面上の全員に効きます。
    /// </summary>
    public enum CharacterAbilityMasterType
    {
        SelfRecovering = 0,
        AllRecovering = 1,
        SelfMoneyUp = 2,
        AllMoneyUp = 3,
        SelfSearchPowerUp = 4,
        AllSearchPowerUp = 5,
        AllExpUp = 6,
        SelfPowerUp = 7,
        AllPowerUp = 8,
        SelfPowerUpWhenHalfHP = 9,
        SelfBossPowerUP = 10,
        AllBossPowerUp = 11,
    }
}
