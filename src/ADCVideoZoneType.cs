/// <summary>
/// Lists video zone kinds, with None fixed at zero.
/// </summary>
public enum ADCVideoZoneType {
  None = 0,
  Interstitial = 1,
  V4VC = 2,
}
