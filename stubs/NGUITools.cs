// Stands in for NGUI's NGUITools: only the sound volume the game sets.
public static class NGUITools
{
	public static float soundVolume = 1f;
}
