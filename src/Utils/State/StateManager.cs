/*
 * Keeps a stack of game states with the top one current, and notifies each state through OnEnter
 * and OnExit as it gains or loses the top. PushState suspends the current state under a new one.
 * PopState resumes the one below by calling its OnEnter again. SetState clears everything before
 * installing a single state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StateManager
{
    IGameState currentState;
    Stack<IGameState> stateStack = new Stack<IGameState>();

    public void PushState(IGameState newState)
    {
        if (currentState != null)
            currentState.OnExit();

        stateStack.Push(newState);

        currentState = newState;
        currentState.OnEnter();
    }

    public IGameState PopState()
    {
        currentState.OnExit();
        stateStack.Pop();

        //if the stack is empty, it has removed the only game state in the stack, that corresponds to the initial state
        if (stateStack.Count <= 0)
            Debug.Log("popping state:  " + currentState.ToString());


        // An emptied stack leaves no current state, so GameManager.Update skips per-frame updates.
        currentState = stateStack.Count > 0 ? stateStack.Peek() : null;

        if (currentState != null)
            currentState.OnEnter();

        return currentState;
    }

    public void SetState(IGameState newState)
    {
        if (currentState != null)
            currentState.OnExit();

        while (stateStack.Count > 0)
        {
            currentState = stateStack.Pop();
            currentState.OnExit();
        }

        currentState = newState;
        stateStack.Push(currentState);
        currentState.OnEnter();
    }

    public IGameState GetCurrentState()
    {
        return currentState;
    }

    public Stack<IGameState> GetStateStack()
    {
        return stateStack;
    }
}
