using System;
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
}
