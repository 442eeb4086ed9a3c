using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Manager class for the control of special effects.
/// </summary>
public static class EffectManager 
{
	/// <summary>
	/// Shared by all calls. Each Play call overwrites them, so they only ever refer to the most
	/// recent effect.
	/// </summary>
	private static ParticleSystem currentEffect;
	private static GameObject currentEffectGO = null;
	
	/// <summary>
	/// Play an specific effect on target.
	/// </summary>
	/// <param name="effectPrefab">Effect prefab we are going to instantiate.</param>
	/// <param name="target">Target that holds the effect.</param>
	/// <param name="time">Time the effect is going to last.</param>
	/// <param name="loop">Specifies if the effect should loop (for special cases).</param>
	/// <returns>Time the effect actually lasts.</returns>
	public static float PlayEffect(GameObject effectPrefab, GameObject target, float time = 0, bool loop = false)
	{	
        currentEffectGO = (GameObject)Object.Instantiate(effectPrefab);
		currentEffectGO.name = effectPrefab.name;
		currentEffectGO.transform.parent = target.transform;
		// The prefab's stored position becomes an offset from the target.
		currentEffectGO.transform.localPosition = effectPrefab.transform.position;
		currentEffectGO.transform.localRotation = effectPrefab.transform.localRotation;
		return SetAndPlay(currentEffectGO, time, loop);
	}
	
	/// <summary>
	/// Play an specific effect on target without parenting it.
	/// </summary>
	/// <param name="effectPrefab">Effect prefab we are going to instantiate.</param>
	/// <param name="target">Target that holds the effect.</param>
	/// <returns>Time the effect actually lasts.</returns>
	public static float PlayUnparentedEffect(GameObject effectPrefab, GameObject target)
	{		
        currentEffectGO = (GameObject)Object.Instantiate(effectPrefab, target.transform.position, target.transform.rotation);
		// Adds the prefab's stored position as an offset. For example, a target at (5,0,0) and a
		// prefab at (0,1,0) spawn the effect at (5,1,0).
		currentEffectGO.transform.position += effectPrefab.transform.position;
		currentEffectGO.name=effectPrefab.name;
		return SetAndPlay(currentEffectGO);
	}

	/// <summary>
	/// Plays the unparented effect.
	/// </summary>
	/// <returns>Time the effect actually lasts.</returns>
	/// <param name="effectPrefab">Effect prefab.</param>
	/// <param name="pos">Position of the effect.</param>
	public static float PlayUnparentedEffect(GameObject effectPrefab, Vector3 pos)
	{		
		currentEffectGO = (GameObject)Object.Instantiate(effectPrefab, pos, effectPrefab.transform.rotation);
		currentEffectGO.transform.position += effectPrefab.transform.position;
		currentEffectGO.name=effectPrefab.name;
		return SetAndPlay(currentEffectGO);
	}
	
	/// <summary>
	/// Sets the effect to be destroyed once it has played, unless it loops.
	/// </summary>
	/// <returns>Time the effect actually lasts.</returns>
	/// <param name="currentEffectGO">Current effect game object.</param>
	/// <param name="time">Time the effect is going to last (0: its own duration).</param>
	/// <param name="loop">If set to <c>true</c> loop.</param>
	private static float SetAndPlay(GameObject currentEffectGO, float time = 0, bool loop = false)
	{
		currentEffect = currentEffectGO.GetComponent<ParticleSystem>();
		
		if(null != currentEffect)
		{ 			
			// A looping effect is never scheduled for destruction here, so whoever started it must
			// destroy it.
			if(loop == false)
			{			
				// A time of 0 means the particle duration is used. The particle duration is
				// returned even when a custom time is given.
				if(time != 0)
					Object.Destroy(currentEffectGO, time);
				else
					Object.Destroy(currentEffectGO, currentEffect.duration);
			}
			
			return currentEffect.duration;
		}
		
		// Without a ParticleSystem, nothing is scheduled for destruction and the caller gets 0.
		return 0;
	}
	
	/// <summary>
	/// Sets the effect and its parent to be destroyed once it has played.
	/// </summary>
	/// <returns>Time the effect actually lasts.</returns>
	/// <param name="currentEffectGO">Current effect game object.</param>
	/// <param name="parentGO">Parent game object.</param>
	private static float SetAndPlay(GameObject currentEffectGO, GameObject parentGO)
	{
		currentEffect = currentEffectGO.GetComponent<ParticleSystem>();
		
		if(null != currentEffect)
		{ 			
			// The effect and its parent share the same delay, so they disappear together.
			Object.Destroy(currentEffectGO, currentEffect.duration);
			Object.Destroy(parentGO, currentEffect.duration);
			return currentEffect.duration;
		}
		
		return 0;		
	}

    /// <summary>
    /// Verifies if an effect is playing in the asking object.
    /// </summary>
    /// <param name="prefab">The prefab that holds the effect.</param>
    /// <param name="target">Target.</param>
    /// <returns>True if is playing, false otherwise.</returns>
    public static bool IsEffectPlaying(GameObject prefab, GameObject target)
    {
        // Depth-first search of target and all its descendants by name. It finds spawned effects
        // because PlayEffect names them after the prefab. A match only means the object exists;
        // particle playback is not checked.
        Stack<Transform> nodes = new Stack<Transform>();
        nodes.Push(target.transform);

        while (nodes.Count != 0)
        {
            Transform node = nodes.Pop();
            if (prefab.name == node.gameObject.name)
            {
                return true;
            }
            foreach (Transform child in node)
            {
                nodes.Push(child);
            }
        }
        return false;
    }
}
