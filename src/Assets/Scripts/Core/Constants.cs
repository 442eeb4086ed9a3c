/*
 * Compile-time values shared across the game: object tags, scene names and prefixes, level and
 * play counts, and sound effect keys.
 */
using UnityEngine;

public static class Constants
{
    #region Tags

    /// <summary>
    /// These must match the editor's tag names exactly, since tags compare as plain strings.
    /// </summary>
    public const string TAG_GOAL = "GOAL";
    public const string TAG_OBSTACLE = "OBSTACLE";
    public const string TAG_VEHICLE = "VEHICLE";
    public const string TAG_LOADING = "LOADING";
	public const string TAG_ROTATING = "ROTATING";

	#endregion


	#region Level Prefix
	public const string LEVEL_LOADING = "Loading";
	public const string LEVEL_PREFIX = "Level";
	public const string LEVEL_MAIN_MENU = "MainMenu";
	public const string LEVEL_MAP_CONTAIN = "MapContain";
	#endregion

	#region Level Related Variables
	public const int LEVEL_COUNT = 21;
	public const int PLAY_COUNT = 4;
	#endregion

	#region SFX
	
	public const string SFX_VICTORY = "sfx_cheering";
    public const string SFX_RUNNING = "engine_loop";
    public const string SFX_CRASH = "crash";
    public const string SFX_BRAKES = "brakes";
    public const string SFX_ENGINE_START = "sfx_engineStart";
    /// <summary>
    /// Reversing reuses the same clip key as SFX_RUNNING.
    /// </summary>
    public const string SFX_REVERSE= "engine_loop";


	#endregion

}
