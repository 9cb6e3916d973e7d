using System;
using System.IO;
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

		/// <summary>What run logged as errors.</summary>
		protected static string Errors(Action run)
		{
			StringWriter errors = new StringWriter();
			TextWriter stderr = Console.Error;
			Console.SetError(errors);
			try
			{
				run();
			}
			finally
			{
				Console.SetError(stderr);
			}
			return errors.ToString();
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
