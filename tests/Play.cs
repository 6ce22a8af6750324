using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one game at a time, as Unity is.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Plays the game from the start, as the example does, with its typed commands.
public class Play {
	/// <summary>
	/// A fresh game for each test, because xUnit builds a new instance of the class per test.
	/// </summary>
	protected readonly Game game = new Game ();

	protected void Run (params string[] lines) {
		foreach (string line in lines) game.Command (line);
	}

	protected T Get<T> (string name) where T : Component {
		return game.Find (name).GetComponent<T> ();
	}

	protected bool Active (string name) {
		return game.Find (name).activeInHierarchy;
	}

	protected float Alpha (string name) {
		return Get<Text> (name).color.a;
	}
}
