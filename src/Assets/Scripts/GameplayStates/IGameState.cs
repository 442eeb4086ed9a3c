/*
 * Contract for a game phase: index-based setup, enter and exit hooks, and a per-frame update.
 */
using UnityEngine;

public interface IGameState
{
	void Initialize (int index);

	void OnEnter ();

	void OnExit ();

	void Update ();
}
