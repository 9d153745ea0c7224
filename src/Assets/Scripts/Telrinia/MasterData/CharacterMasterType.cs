/*
 * Values start at 1, so default(CharacterMasterType) is 0 and matches none of the defined knights.
 */
namespace Telrinia
{
    /// <summary>
    /// 騎士（猫・犬）の種類。サーバーのキャラクターIDとセーブデータに同じ数値で保存されるため、値を変えないこと。
    /// </summary>
    public enum CharacterMasterType
    {
        Mike = 1,
        AmericanShortHair = 2,
        Persia = 3,
        ScottishFold = 4,
        RussianBlue = 5,
        Abyssinian = 6,
        Shiba = 7,
        ToyPoodle = 8,
        SiberianHusky = 9,
        Bulldog = 10,
        GoldenRetriever = 11,
        Dachshund = 12,
    }
}
