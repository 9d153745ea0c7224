namespace Telrinia
{
    public static class AdConstants
    {
        /// <summary>
        /// 下部バナーの余白（左, 上, 右, 下）
        /// </summary>
        public static readonly int[] AdgUnitySdkMargin = { 0, 0, 0, 0 };
    }
}
