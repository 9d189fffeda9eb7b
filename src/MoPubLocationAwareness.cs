/// <summary>
/// Degree of location use allowed for ad targeting.
/// </summary>
public enum MoPubLocationAwareness {
    TRUNCATED,
    DISABLED,       // Don't use location for ad targeting.
    NORMAL
}
