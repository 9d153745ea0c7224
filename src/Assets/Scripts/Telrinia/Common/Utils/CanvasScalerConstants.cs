namespace Telrinia
{
    /// <summary>
    /// CanvasScalerの基準解像度に関する定数.
    /// </summary>
    public static class CanvasScalerConstants
    {
        // 基準解像度 750x1334 の幅 / 高さ
        public const float ReferenceResolutionHeightToWidthRatio = 750f / 1334f;
    }
}
