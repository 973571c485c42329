using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game afresh for a test, as a new run of the player would: the engine, the game's
// static state and the example's scene.
static class Play
{
	public static StringWriter Out;
	static Dictionary<FieldInfo, object> initial;

	public static Scene Start(int seed = 1)
	{
		Engine.Reset();
		if (initial == null)
		{
			initial = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(Game).Assembly.GetTypes())
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly)
						initial[f] = f.GetValue(null);
			}
		}
		foreach (var pair in initial)
			pair.Key.SetValue(null, pair.Value);
		UnityEngine.Random.InitState(seed);
		Out = new StringWriter();
		Console.SetOut(Out);
		Scene s = Scene.Build();
		Engine.Frames(2);
		return s;
	}

	// Runs frames until the condition holds; false if it never did.
	public static bool Until(Func<bool> condition, int frames = 3000)
	{
		for (int i = 0; i < frames && !condition(); i++)
			Engine.Frame();
		return condition();
	}

	// Runs frames while a web request is under way, for up to five seconds.
	public static bool Wait(Func<bool> condition)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		while (!condition() && clock.ElapsedMilliseconds < 5000)
		{
			Engine.Frame();
			System.Threading.Thread.Sleep(5);
		}
		return condition();
	}

	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
	}

	public static GameObject Ui(this Scene s, string path) { return s.canvas.transform.Find(path).gameObject; }

	public static string Text(this Scene s, string path) { return s.Ui(path).GetComponent<UnityEngine.UI.Text>().text; }

	public static ColliderLayer Ring(this Scene s, int index)
	{
		var list = (List<GameObject>)typeof(ColliderGroup).GetField("collLayerList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s.group);
		return list[index].GetComponent<ColliderLayer>();
	}

	// Every segment of the ring takes the tag, so whatever lies under the ball is of that kind.
	public static void Tag(this ColliderLayer ring, string tag)
	{
		foreach (GameObject seg in ring.lstGround)
			seg.tag = tag;
	}

	// Ends the round: every segment of the ring lands the ball on a blocking segment.
	public static Scene Lost(this Scene s, int ring = 0)
	{
		s.Ring(ring).Tag("ground_collUntouch");
		Assert.True(Play.Until(() => s.Ui("LoseUI").activeSelf, 300));
		return s;
	}

	// Turns the tower so that the prefab's gap (segments 3 and 4 of ring 0) lies under the ball.
	public static void GapUnderBall(this Scene s) { s.Drag(270); }

	// Drops the ball through ring 0's gap, which scores the ring.
	public static void PassRingZero(this Scene s)
	{
		s.GapUnderBall();
		Assert.True(Until(() => s.group.layerScore == 1, 600));
	}
}
