/*
 * Drives the car show and effects demo scenes through Host, a frame or a span of time at a time,
 * and checks what each component leaves behind: the vehicle shown, the wheel spin, when a looped
 * effect stops, the camera orbit, the fade-in alpha and the surface materials.
 */
using Example;
using RALNEVAN.LowPolyCarPack;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class EffectsTests : Scene
	{
		[Fact]
		public void CarShowShowsOneVehicleAtATimeAndWrapsBothWays()
		{
			CarShowHandler handler = CarShowScene.Build();
			Host.Frame();
			Assert.Equal("Jeep", CarShowScene.Shown(handler));

			Host.Press(KeyCode.A);
			Host.Frame();
			Assert.Equal("Van", CarShowScene.Shown(handler));
			Host.Press(KeyCode.D);
			Host.Frame();
			Assert.Equal("Jeep", CarShowScene.Shown(handler));
			// Two left calls before one frame still land on the Van, a single step from the Jeep,
			// as one A press does.
			handler.GoToLeft();
			handler.GoToLeft();
			Host.Frame();
			Assert.Equal("Van", CarShowScene.Shown(handler));
			handler.GoToRight();
			Host.Frame();
			Host.Frame();
			Assert.Equal("Jeep", CarShowScene.Shown(handler));
		}

		[Fact]
		public void CarShowWheelsSpinThroughRotator()
		{
			CarShowHandler handler = CarShowScene.Build();
			Host.Frame();
			Transform wheel = handler.Vehicle_Van_Container.Find("Van/Wheels/Wheel_back_L");
			Assert.Equal(new Vector3(-2000, 0, 0), wheel.GetComponent<Rotator>().rotationVector);
			Assert.Equal(4, handler.Vehicle_Van_Container.GetComponentsInChildren<Rotator>(true).Length);

			handler.GoToLeft();
			Host.Frame();
			Quaternion before = wheel.localRotation;
			// A 0.01 s frame with a rotation vector of (-2000, 0, 0) turns the wheel -20 degrees
			// about x, applied before its previous rotation.
			Host.Frame(0.01f);
			Assert.Equal(Quaternion.Euler(-20, 0, 0) * before, wheel.localRotation);
		}

		[Fact]
		public void LoopedEffectStopsAfterItsDurationAndRestartsTheCountWhenEnabled()
		{
			EffectsScene scene = EffectsScene.Build();
			ParticleSystem sparks = scene.effect.transform.Find("Sparks").GetComponent<ParticleSystem>();
			CFX_Demo_Translate translate = scene.effect.GetComponent<CFX_Demo_Translate>();
			// The effect still plays at 2.4 s and has stopped by 2.6 s, and its Sparks child and
			// translate component stop with it.
			Host.Run(2.4f);
			Assert.True(scene.effect.GetComponent<ParticleSystem>().isPlaying);
			Assert.True(translate.enabled);
			Host.Run(0.2f);
			Assert.False(scene.effect.GetComponent<ParticleSystem>().isPlaying);
			Assert.False(sparks.isPlaying);
			Assert.False(translate.enabled);

			// Disabling and enabling the effect restarts its count, so the same 2.4 s and 2.6 s
			// checks hold again.
			scene.effect.enabled = false;
			scene.effect.enabled = true;
			translate.enabled = true;
			Host.Run(2.4f);
			Assert.True(translate.enabled);
			Host.Run(0.2f);
			Assert.False(translate.enabled);
		}

		[Fact]
		public void DemoCameraOrbitsItsCentreOnlyWhileRotating()
		{
			EffectsScene scene = EffectsScene.Build();
			CFX_Demo_RotateCamera.rotating = true;
			Host.Run(3);
			Vector3 p = scene.orbit.transform.position;
			Assert.Equal(-10, p.x, 3);
			Assert.Equal(0, p.z, 3);
			Assert.Equal(2, p.y, 3);

			CFX_Demo_RotateCamera.rotating = false;
			Host.Run(1);
			Assert.Equal(p, scene.orbit.transform.position);
			// The rotating flag is static, so it is set back to true before the test ends.
			CFX_Demo_RotateCamera.rotating = true;
		}

		[Fact]
		public void FadeinDropsToTransparentThenComesBackOverThreeSeconds()
		{
			EffectsScene scene = EffectsScene.Build();
			float lowest = 1;
			for (int i = 0; i < 12; i++)
			{
				Host.Frame();
				lowest = Mathf.Min(lowest, scene.fade.canvasRenderer.GetAlpha());
			}
			Assert.Equal(0, lowest);
			Host.Run(1.5f);
			Assert.InRange(scene.fade.canvasRenderer.GetAlpha(), 0.3f, 0.9f);
			Host.Run(1.5f);
			Assert.Equal(1, scene.fade.canvasRenderer.GetAlpha());
		}

		[Fact]
		public void SurfaceGetsACopyOfItsTypesMaterialWithTheMarkersOpacity()
		{
			EffectsScene scene = EffectsScene.Build();
			Host.Frame();

			Material opaque = scene.opaqueSurface.sharedMaterial, alpha = scene.alphaSurface.sharedMaterial;
			Assert.StartsWith("surfaceMaterial", opaque.name);
			Assert.StartsWith("surfaceAlphaMaterial", alpha.name);
			// The copy takes the marker's 0.4 opacity while the loaded resource keeps 1, so the
			// shared asset is left unchanged.
			Assert.Equal(0.4f, alpha.color.a);
			Assert.Equal(1, ((Material)Resources.Load("surfaceAlphaMaterial", typeof(Material))).color.a);
		}
	}
}
