/// <summary>
/// Screen anchor positions for a MoPub ad, across top, center and bottom.
/// </summary>
public enum MoPubAdPosition {
    TopLeft,
    TopCenter,
    TopRight,
    Centered,
    BottomLeft,
    BottomCenter,
    BottomRight
}
