namespace Telrinia
{
    /// <summary>
    /// 騎士が猫か犬か。
    /// </summary>
    public enum CharacterKind
    {
        Cat = 0,
        Dog = 1,
    }
}
