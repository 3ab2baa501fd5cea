// Test settings: the engine stand-in is global, so tests run one at a time, each as a fresh start: a fresh engine
// and an empty persistent-data folder. The folder is one per test process, set before any test runs, as
// WS_ProfileIO.cs:23 keeps its path in a static field for the whole process; the settings cache that a new
// process would start without is cleared.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestProcess {
	/// <summary>
	/// Runs once when the assembly loads, before any test class or static field reads the path.
	/// Each test process thus keeps one folder for its whole life.
	/// </summary>
	[ModuleInitializer]
	internal static void Init() =>
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "braintest_" + Environment.ProcessId));
}

public abstract class EngineTest : IDisposable {
	/// <summary>
	/// The same folder for every test in the process.
	/// </summary>
	protected readonly string m_strDataPath = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");

	protected static WS_ControlCenter ControlCenter() => (WS_ControlCenter)GameObject.Find("WS_ControlCenter").GetComponent(typeof(WS_ControlCenter));

	protected EngineTest() {
		// Emptied before as well as after, so a test never finds files that a previous process
		// left.
		if (Directory.Exists(m_strDataPath)) Directory.Delete(m_strDataPath, true);
		Engine.Reset();
		NewProcess();
	}

	// what a new process starts without: the settings cache, a sound state other than SoundManager.cs:21's
	protected static void NewProcess() {
		// Static fields survive Engine.Reset and static constructors do not run again, so they are
		// reset here by reflection.
		typeof(WS_ProfileHandler).GetField("m_GeneralSettings", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(SoundManager).GetField("m_iSoundState", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 2);
	}

	public void Dispose() {
		Engine.Reset();
		if (Directory.Exists(m_strDataPath)) Directory.Delete(m_strDataPath, true);
	}
}
