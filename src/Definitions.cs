using UnityEngine;

/// <summary>
/// Result of a WWWLoading download.
/// </summary>
public enum WWWLoadingError
{
	None,
	WWWError,
	UnknownData
}

/// <summary>
/// Passed to WWWLoading callbacks; check error before reading www data.
/// </summary>
public struct WWWLoadingObject
{
	public string		key;//local key for the WWW download instance
	public WWW			www;// www object from unity
	public WWWLoadingError error;
}
