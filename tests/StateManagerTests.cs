/*
 * StateManager's stack order is checked without booting the game, using Recorder states that log
 * each enter and exit.
 */
using System.Collections.Generic;
using Xunit;

public class StateManagerTests
{
	class Recorder : IGameState
	{
		readonly string name;
		readonly List<string> log;

		public Recorder(string name, List<string> log) { this.name = name; this.log = log; }

		public void Initialize(int index) { }
		public void OnEnter() => log.Add(name + " enter");
		public void OnExit() => log.Add(name + " exit");
		public void Update() { }
	}

	[Fact]
	public void PushPopAndSetExitAndEnterInOrder()
	{
		var log = new List<string>();
		IGameState a = new Recorder("a", log), b = new Recorder("b", log), c = new Recorder("c", log);
		var states = new StateManager();

		states.PushState(a);
		states.PushState(b);
		// PopState returns the state now on top, a, and returns null once the last one is popped.
		Assert.Same(a, states.PopState());
		states.PushState(b);
		states.SetState(c);

		Assert.Same(c, states.GetCurrentState());
		Assert.Single(states.GetStateStack());
		Assert.Null(states.PopState());
		// SetState exits the current state and then every stacked one from the top, so b exits
		// twice before c enters.
		Assert.Equal(new[] { "a enter", "a exit", "b enter", "b exit", "a enter", "a exit", "b enter",
			"b exit", "b exit", "a exit", "c enter", "c exit" }, log);
	}
}
