using System;
using Example;
using RALNEVAN.OneClickWeaponCreator;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>Each test starts from an empty world, since the engine's state is static.</summary>
	public abstract class Scene : IDisposable
	{
		protected Scene()
		{
			Host.Reset();
		}

		public void Dispose()
		{
			Host.Reset();
		}
	}

	/// <summary>A shooter level loaded through the SceneConnector, unpaused, with fresh settings.</summary>
	public abstract class Level : Scene
	{
		protected readonly ShooterScene s;

		protected Level(int level)
		{
			ConfigSaver.Singleton = null;
			GenericSceneConfiguration.PAUSE_MODE = false;
			s = ShooterScene.Build(level);
			Host.Frame();
		}
	}
}
