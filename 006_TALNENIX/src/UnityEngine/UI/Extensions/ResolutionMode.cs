namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// Controls how segment resolution is computed for drawn lines.
	/// </summary>
	public enum ResolutionMode
	{
		None,           // No resolution override
        PerSegment,     // Calculate proper resolutions per segment
        PerLine         // Apply a minimum resolution for each segment
	}
}
