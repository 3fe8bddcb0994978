/*
 * Exercises helper extensions each on its own. These are JSON encoding and decoding through
 * MiniJSON, flipping an Animator bool, adding a component only once, finding a component by an
 * interface type, and a BackgroundTask that reports completion on the frame loop after its worker
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

// The helpers.
public class HelperTests : GameTest
{
	[Fact]
	public void MiniJsonGoesBothWays()
	{
		var table = new Hashtable { { "name", "Jet" }, { "speed", 10 } };
		var back = table.toJson().hashtableFromJson();
		Assert.Equal("Jet", back["name"]);
		// Decoded numbers come back as double, so 10 becomes 10.0.
		Assert.Equal(10.0, back["speed"]);
		Assert.Equal("b", new Dictionary<string, string> { { "a", "b" } }.toJson().hashtableFromJson()["a"]);

		var list = "[1, \"two\", {\"three\": 3}]".arrayListFromJson();
		Assert.Equal(3, list.Count);
		Assert.Equal(3.0, ((Hashtable)list[2])["three"]);

		// Valid JSON of the wrong shape gives null while reporting success; text that is not JSON
		// gives null and reports failure.
		Assert.Null("{\"a\": 1}".arrayListFromJson());
		Assert.True(MiniJSON.lastDecodeSuccessful());
		Assert.Null("<html>".arrayListFromJson());
		Assert.False(MiniJSON.lastDecodeSuccessful());
	}

	[Fact]
	public void ToggleBoolFlipsTheParameter()
	{
		var animator = new GameObject().AddComponent<Animator>();
		animator.ToggleBool("News");
		Assert.True(animator.GetBool("News"));
		animator.ToggleBool("News");
		Assert.False(animator.GetBool("News"));
	}

	[Fact]
	public void GetOrAddComponentAddsOnlyOnce()
	{
		var go = new GameObject();
		var first = go.GetOrAddComponent<Health>();
		Assert.Same(first, go.GetOrAddComponent<Health>());
		Assert.Single(go.GetComponentsInChildren<Health>());
	}

	[Fact]
	public void GetComponentByTypeFindsTheDestructible()
	{
		// A GameController-tagged Pooler with an empty objects list exists before the Coin is
		// added.
		new GameObject { tag = "GameController" }.AddComponent<Pooler>().objects = new Pooler.ObjectByName[0];
		var go = new GameObject();
		go.AddComponent<MeshRenderer>();
		var coin = go.AddComponent<Coin>();
		bool destructed = false;

		var destructible = go.transform.GetComponentByType<IDestructible>();
		Assert.Same(coin, destructible);
		destructible.Destructed += () => destructed = true;
		destructible.Destruct();
		Host.Step();
		Assert.True(destructed);
		// The destroyed object compares equal to null through Unity's overloaded ==, one frame
		// after Destruct.
		Assert.True(go == null);
	}

	[Fact]
	public void BackgroundTaskIsDoneOnlyAfterItsThreadEnds()
	{
		var gate = new ManualResetEventSlim();
		bool done = false;
		// The worker blocks on the gate, so the done callback cannot run until the gate is set.
		var task = BackgroundTask.FromTaskDone(() => gate.Wait(), () => done = true);
		Host.Run(0.1f);
		Assert.False(done);
		Assert.True(task != null);

		gate.Set();
		// WaitFor polls in real time because the worker finishes on its own thread; one more frame
		// lets the task reach its null state.
		Assert.True(WaitFor(() => done));
		Host.Step();
		Assert.True(task == null);
	}
}
