using System;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh process state; StartMap starts the game on the example's map scene.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected MapScene m_scene;

	protected SceneTest()
	{
		Engine.Reset();
	}

	protected MapScene StartMap()
	{
		m_scene = MapScene.Build();
		m_scene.Settle();
		return m_scene;
	}

	protected string Shown()
	{
		return m_scene.Describe();
	}

	protected void Tap(string buttonName)
	{
		Assert.True(m_scene.Tap(buttonName), buttonName + " takes no tap");
	}

	public void Dispose()
	{
		if (m_scene != null)
		{
			m_scene.Unload();
		}
		Engine.Reset();
	}
}
