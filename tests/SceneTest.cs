using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using AYUI.UIFrame;
using RalbeVex.Public;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets the host's scene, as the program starts it, on its own data folder, with the
/// billing stand-in at its defaults; the log lines are collected.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly Host host;
	protected readonly List<string> log = new List<string>();
	private readonly string m_Data = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected SceneTest()
	{
		Application.persistentDataPath = m_Data;
		AY_Debug.SetLogEnable(true);
		AY_IAPMgr.buyAnswer = 1;
		AY_IAPMgr.iapData.Clear();
		AY_ItemMgr.restoreAnswer = 1;
		Application.logMessageReceived += OnLog;
		host = new Host();
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		UnityEngine.Object.DestroyImmediate(host.canvas);
		if (Directory.Exists(m_Data)) Directory.Delete(m_Data, true);
	}

	private void OnLog(string text, string stackTrace, LogType type)
	{
		log.Add(type == LogType.Log ? text : type + ": " + text);
	}

	/// <summary>
	/// Runs host commands; the host must take each without a complaint.
	/// </summary>
	protected void Run(params string[] commands)
	{
		foreach (var command in commands) Assert.Null(host.Run(command));
	}

	protected GameObject Find(string name)
	{
		var go = host.Find(name);
		Assert.True(go != null, name + " is not active in the top view");
		return go;
	}

	protected T Get<T>(string name)
	{
		return Find(name).GetComponent<T>();
	}

	protected static string TopDialog { get { return AY_ViewManager.main.GetCurrDialogName(); } }

	protected Transform Prefab(string name) { return host.canvas.transform.Find("Prefabs").Find(name); }

	protected GameObject Hud { get { return host.canvas.transform.Find("LoadingHud").gameObject; } }
}
