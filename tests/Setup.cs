using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static, as the scripts expect, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty engine with its own empty preferences file and a seeded Random,
/// and unloads what it built when it ends.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected EngineTest()
	{
		Engine.Unload();
		Debug.echo = false;
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		PlayerPrefs.Reload();
		UnityEngine.Random.InitState(1);
	}

	public void Dispose()
	{
		Engine.Unload();
		File.Delete(PlayerPrefs.path);
	}
}
