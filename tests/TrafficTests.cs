/*
 * Drives the traffic system through TrafficScene.Build, which provides a looped path of points, a
 * pool of taxis, a light group, a thrower, an obstacle and zones. The tests check slot placement,
 * distance-based switching, impostor-to-real swaps, trigger stops, light cycles and thrown
 * killers. Contacts are simulated with SendMessage to OnTriggerStay or OnTriggerEnter and with
 * Host.Collide, a button with Host.Release, and time with Host.Frame and Host.Run. Raising the
 * camera to y 500 takes everything out of range, and y 30 brings it back. Two tests read private
 * lists by reflection: the path's slot list and the thrower's projectile pool.
 */
using System.Collections.Generic;
using Example;
using RALNEVAN.FastTrafficSystem;
using RALNEVAN.OneClickCarCreator;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TrafficTests : Scene
	{
		static TrafficScene Started(int maxPool = 6)
		{
			TrafficScene s = TrafficScene.Build(maxPool);
			// Three seconds of running lets start-up switching finish before a test acts.
			Host.Run(3);
			return s;
		}

		static GenericSplineFunction Loop(TrafficScene s)
		{
			// Rebuilds a reference spline through the path points. Re-adding the first point
			// closes the loop, so point 0 and the point at TotalLength coincide.
			GenericSplineFunction spline = new GenericSplineFunction(4000);
			foreach (TrafficVehiclePathPoint p in s.points)
			{
				spline.AddPoint(p.transform.position, false);
			}
			spline.AddPoint(s.points[0].transform.position, true);
			return spline;
		}

		[Fact]
		public void PoolCarsTakeEvenlySpacedSlotsAndDriveRoundTheLoop()
		{
			TrafficScene s = TrafficScene.Build();
			Host.Frame();
			Host.Frame();
			Host.Frame();
			List<CarTrafficVehicle> cars = s.Cars();
			Assert.Equal(new[] { "Taxi_1", "Taxi_2", "Taxi_3", "Taxi_4", "Taxi_5", "Taxi_6" }, cars.ConvertAll(c => c.name));
			// All six pooled taxis exist after three frames, but only four are lent to slots.
			Assert.Equal(4, s.ActiveCars().Count);

			GenericSplineFunction spline = Loop(s);
			Assert.Equal(spline.GetPoint(0), spline.GetPoint(spline.TotalLength));
			for (int i = 0; i < 4; i++)
			{
				// Slot i sits at i quarters of the loop length and 1.5 units below the spline; for
				// i = 2 that is half way round. Each car must be within 0.1 of its slot.
				Vector3 slot = spline.GetPoint(spline.TotalLength * i / 4) - 1.5f * Vector3.up;
				Assert.True(Vector3.Distance(slot, cars[i].transform.position) < 0.1f);
			}

			Vector3 start = cars[0].transform.position;
			Host.Run(1);
			float first = Vector3.Distance(start, cars[0].transform.position);
			Vector3 middle = cars[0].transform.position;
			Host.Run(0.1f);
			Vector3 heading = cars[0].transform.position - middle;
			Assert.True(Vector3.Dot(heading.normalized, cars[0].transform.forward) > 0.99f);
			Host.Run(1);
			// Covering more ground in the second second than in the first shows the car is
			// accelerating. The dot product above shows it faces its direction of travel.
			Assert.True(Vector3.Distance(middle, cars[0].transform.position) > first);

			Host.Run(60);
			Vector3 p = cars[0].transform.position;
			Host.Run(0.5f);
			Assert.True(Vector3.Distance(p, cars[0].transform.position) > 4);
			// After a minute the car still covers more than 4 units in half a second and stays at
			// height 0 to three decimals.
			Assert.Equal(0, cars[0].transform.position.y, 3);
		}

		[Fact]
		public void ASlotOutOfRangeHandsItsCarBack()
		{
			TrafficScene s = Started();
			Camera.main.transform.position = new Vector3(50, 500, 50);
			Host.Frame();
			// With every slot out of range, all cars are handed back and none is left marked
			// canBeEnabled.
			Assert.Empty(s.ActiveCars());
			Assert.DoesNotContain(s.Cars(), c => c.canBeEnabled);
		}

		[Fact]
		public void TheHandlerSwitchesAllObjectsFirstThenTenAFrame()
		{
			TrafficScene s = TrafficScene.Build(25);
			Host.Frame();
			Host.Frame();
			// With 25 cars, three are off after the first frames, then ten more are switched off
			// each frame: 3, 13, 21.
			Assert.Equal(3, s.Cars().Count - s.ActiveCars().Count);
			Host.Frame();
			Assert.Equal(13, s.Cars().Count - s.ActiveCars().Count);
			Host.Frame();
			Assert.Equal(21, s.Cars().Count - s.ActiveCars().Count);
		}

		[Fact]
		public void CarsBeyondTheirWorkingDistanceAreSwitchedOffAndBackOn()
		{
			TrafficScene s = Started();
			List<CarTrafficVehicle> cars = s.ActiveCars();
			cars[0].MakeItReal("test");
			Camera.main.transform.position = new Vector3(50, 500, 50);
			Host.Run(0.1f);
			Assert.Empty(s.ActiveCars());
			// Going out of range turns off the light's object as well as every car.
			Assert.False(s.light.gameObject.activeSelf);

			Camera.main.transform.position = new Vector3(50, 30, 50);
			Host.Run(0.1f);
			Assert.Equal(cars, s.ActiveCars());
			Assert.True(s.light.gameObject.activeSelf);
			// The same cars return in the same order, and the car that was made real comes back as
			// an impostor.
			Assert.False(cars[0].GetRealActive());
		}

		[Fact]
		public void RefusedMakeItRealLeavesAStoppedPushableImpostorUntilResurrected()
		{
			TrafficScene s = Started();
			CarTrafficVehicle car = s.ActiveCars()[0];
			// With making real refused, the car stays an impostor that has stopped following the
			// spline. Its body turns non-kinematic with mass 4, so it can be pushed.
			car.makeItRealAllowed = false;
			car.MakeItReal("test");
			Rigidbody body = car.transform.Find("Impostor/CarBody").GetComponent<Rigidbody>();
			Assert.False(car.GetRealActive());
			Assert.False(car.GetSplineMovementAllowed());
			Assert.False(body.isKinematic);
			Assert.Equal(4, body.mass);

			Camera.main.transform.position = new Vector3(50, 500, 50);
			Host.Run(0.1f);
			Camera.main.transform.position = new Vector3(50, 30, 50);
			// Leaving range and returning restores spline movement and makes the body kinematic
			// again.
			Host.Run(0.1f);
			Assert.True(car.GetSplineMovementAllowed());
			Assert.True(body.isKinematic);
		}

		[Fact]
		public void ACarSwitchedOffFarFromTheCameraStaysWithItsOneSlot()
		{
			TrafficScene s = TrafficScene.Build(4);
			// Distance forcing is off and density is 6 with the camera to one side. The test reads
			// the path's slot list to check that the four cars fill four slots with no car held
			// twice.
			s.handler.forceCarsWorkingDistance = false;
			s.path.pathVehicledensity = 6;
			Camera.main.transform.position = new Vector3(0, 30, -50);
			Host.Run(1);
			List<GenericTrafficVehicle> slots = (List<GenericTrafficVehicle>)typeof(TrafficPathSpline)
				.GetField("linkedGenericTrafficVehicleList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(s.path.GetComponent<TrafficPathSpline>());
			List<GenericTrafficVehicle> held = slots.FindAll(c => c);
			Assert.Equal(4, held.Count);
			Assert.Equal(4, new HashSet<GenericTrafficVehicle>(held).Count);
		}

		[Fact]
		public void ARefusedCarLentOutAgainByThePathMoves()
		{
			TrafficScene s = Started(4);
			CarTrafficVehicle car = s.ActiveCars()[0];
			car.makeItRealAllowed = false;
			car.MakeItReal("test");
			// One frame with the camera very far away hands the refused car back. When the path
			// lends it out again, it must be active and moving.
			Camera.main.transform.position = new Vector3(200000, 0, 0);
			Host.Frame();
			Camera.main.transform.position = new Vector3(50, 30, 50);
			Host.Run(0.1f);
			Assert.True(car.gameObject.activeSelf);
			Assert.True(car.GetSplineMovementAllowed());
		}

		[Fact]
		public void BlockingContactsStopACarUntilTimeBeforeContinueHasPassed()
		{
			TrafficScene s = TrafficScene.Build();
			Host.Run(1);
			List<CarTrafficVehicle> cars = s.ActiveCars();
			// One second in, an obstacle contact does not stop the car. After three seconds the
			// obstacle, another car's body and its impostor each do.
			cars[0].SendMessage("OnTriggerStay", s.obstacle);
			Host.Frame();
			Assert.True(cars[0].CanBeMovedBySpline);

			Host.Run(2);
			List<Collider> blockers = new List<Collider>
			{
				s.obstacle,
				cars[1].GetComponent<Collider>(),
				cars[1].transform.Find("Impostor").GetComponent<Collider>(),
			};
			foreach (Collider blocker in blockers)
			{
				cars[0].SendMessage("OnTriggerStay", blocker);
				Assert.False(cars[0].CanBeMovedBySpline);
				// After 1.1 seconds without a new contact, the car may move again.
				Host.Run(1.1f);
				Assert.True(cars[0].CanBeMovedBySpline);
			}

			cars[0].SendMessage("OnTriggerStay", s.obstacle);
			Host.Run(0.5f);
			Vector3 stopped = cars[0].transform.position;
			Host.Run(0.4f);
			// The position does not change between 0.5 and 0.9 seconds after the stop, but has
			// changed by 1.4 seconds.
			Assert.Equal(stopped, cars[0].transform.position);
			Host.Run(0.5f);
			Assert.NotEqual(stopped, cars[0].transform.position);

			// The car's own impostor, the non-stop zone and the scary zone neither stop it nor
			// make it real.
			cars[0].SendMessage("OnTriggerStay", cars[0].transform.Find("Impostor").GetComponent<Collider>());
			cars[0].SendMessage("OnTriggerStay", s.nonStopZone);
			cars[0].SendMessage("OnTriggerStay", s.scaryZone);
			Assert.True(cars[0].CanBeMovedBySpline);
			Assert.False(cars[0].GetRealActive());
		}

		[Fact]
		public void RedAndOrangeLightsStopACarAndGreenDoesNot()
		{
			TrafficScene s = Started();
			CarTrafficVehicle car = s.ActiveCars()[0];
			Collider light = s.light.GetComponent<Collider>();
			// At three seconds the light is green, so there is no stop. At 4.5 it is orange and at
			// 10.5 red, and both stop the car.
			car.SendMessage("OnTriggerStay", light);
			Assert.True(car.CanBeMovedBySpline);

			Host.Run(1.5f);
			car.SendMessage("OnTriggerStay", light);
			Assert.False(car.CanBeMovedBySpline);

			Host.Run(6);
			car.SendMessage("OnTriggerStay", light);
			Assert.False(car.CanBeMovedBySpline);
		}

		[Fact]
		public void ThePlayerACarControllerOrAnotherRealCarMakeACarReal()
		{
			TrafficScene s = Started();
			List<CarTrafficVehicle> cars = s.ActiveCars();
			cars[0].SendMessage("OnTriggerStay", s.player);
			// A car is made real by three kinds of contact: the player, a collider on another
			// car's CarController object, or a collider on a child of another car's real body. Car
			// 3 touches nothing and stays an impostor.
			cars[1].SendMessage("OnTriggerStay", cars[0].transform.Find("Real").GetComponent<CarController>().gameObject.AddComponent<BoxCollider>());
			GameObject door = new GameObject("Door");
			door.transform.parent = cars[1].transform.Find("Real");
			cars[2].SendMessage("OnTriggerStay", door.AddComponent<BoxCollider>());

			Assert.True(cars[0].GetRealActive() && cars[1].GetRealActive() && cars[2].GetRealActive());
			Assert.False(cars[0].transform.Find("Impostor").gameObject.activeSelf);
			Assert.False(cars[3].GetRealActive());
		}

		[Fact]
		public void PathPointsPickTheirLinksByWeightAndCarsTakeTheNextTarget()
		{
			TrafficScene s = Started();
			int specials = 0;
			// Over 3000 draws, the special point should come up about a third of the time, so the
			// test allows 900 to 1100.
			for (int i = 0; i < 3000; i++)
			{
				specials += s.points[0].GetRandomPathPoint() == s.special ? 1 : 0;
			}
			Assert.InRange(specials, 900, 1100);
			// Point 1 has a single link, so its draw always returns point 2.
			Assert.Equal(s.points[2], s.points[1].GetRandomPathPoint());

			CarTrafficVehicle car = s.ActiveCars()[0];
			car.targetPathPoint = s.points[1];
			// Entering a point other than the target leaves the target unchanged. Entering the
			// target advances it to the next point.
			car.SendMessage("OnTriggerEnter", s.points[2].GetComponent<Collider>());
			Assert.Equal(s.points[1], car.targetPathPoint);
			car.SendMessage("OnTriggerEnter", s.points[1].GetComponent<Collider>());
			Assert.Equal(s.points[2], car.targetPathPoint);
		}

		[Fact]
		public void LightsCycleWithTheZonesTimesAndShowTheSecondsLeft()
		{
			TrafficScene s = TrafficScene.Build();
			Host.Frame();
			TextMesh text = s.light.transform.Find("TimeText").GetComponent<TextMesh>();
			Renderer lamp = s.light.GetComponent<Renderer>();
			Assert.Equal(6, s.light.timeInGreen);
			Assert.Equal(6, s.light.timeInRed);
			// The text shows whole seconds left: "5s" just after start, and "2s" three seconds
			// later.
			Assert.Equal("5s", text.text);
			Assert.True(lamp.material.color == new Color(0, 1, 0, 0.9f));
			Assert.False(s.light.GetRed());

			Host.Run(3);
			Assert.Equal("2s", text.text);
			Assert.False(s.light.GetRed());
			Host.Run(1.5f);
			// At 4.5 seconds the lamp is orange, and GetRed already reports true. Red follows by
			// 6.5 seconds, with the count restarting at "5s".
			Assert.True(lamp.material.color == new Color(1, 0.5f, 0, 0.9f));
			Assert.True(s.light.GetRed());
			Host.Run(2);
			Assert.True(lamp.material.color == new Color(1, 0, 0, 0.9f));
			Assert.Equal("5s", text.text);
			Host.Run(6);
			Assert.False(s.light.GetRed());
		}

		[Fact]
		public void AnInversedGroupStartsItsLightsOnRed()
		{
			TrafficScene s = TrafficScene.Build();
			// Inversed is set on the group before the first frame, and the light takes it on,
			// starting red.
			s.light.transform.parent.GetComponent<ComplexTrafficLightsGroup>().inversed = true;
			Host.Frame();
			Assert.True(s.light.GetRed());
			Assert.True(s.light.inversed);
			Host.Run(6);
			Assert.False(s.light.GetRed());
		}

		[Fact]
		public void TheThrowerThrowsItsFourSpheresInTurnTowardTheAimedPoint()
		{
			TrafficScene s = Started();
			List<GameObject> spheres = (List<GameObject>)typeof(GenericTrafficVehicleKillerThrower)
				.GetField("objetctsToThrowList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(s.thrower);
			Assert.Equal(4, spheres.Count);
			Assert.DoesNotContain(spheres, o => o.activeSelf);
			// Each shot starts 0.2 units ahead of the thrower along its forward axis.
			Vector3 muzzle = s.thrower.transform.position + 0.2f * s.thrower.transform.forward;
			// Five shots cycle through the four spheres as 0, 1, 2, 3, 0. Each is fired straight
			// down at 40 toward the aimed point.
			for (int i = 0; i < 5; i++)
			{
				Host.Release("ShootButton");
				Host.Frame();
				Assert.Equal(muzzle, spheres[i % 4].transform.position);
				Assert.Equal(new Vector3(0, -40, 0), spheres[i % 4].GetComponent<Rigidbody>().velocity);
			}
			Assert.Equal(100, spheres[0].GetComponent<Rigidbody>().mass);
			Assert.Equal(25, spheres[0].GetComponent<GenericTrafficVehicleKiller>().damage);

			Camera.main.transform.position = new Vector3(50, 500, 50);
			Host.Release("ShootButton");
			Host.Frame();
			// With the camera raised, the sixth shot uses sphere 1 and flies along z at 40. It
			// covers exactly 20 units in half a second, so its velocity does not change in flight.
			Assert.Equal(new Vector3(0, 0, 40), spheres[1].GetComponent<Rigidbody>().velocity);
			Vector3 from = spheres[1].transform.position;
			Host.Run(0.5f);
			Assert.True(from + new Vector3(0, 0, 20) == spheres[1].transform.position);
		}

		[Fact]
		public void AKillerHittingAnImpostorMakesTheCarReal()
		{
			TrafficScene s = Started();
			Host.Release("ShootButton");
			Host.Frame();
			Collider killer = Object.FindObjectOfType<GenericTrafficVehicleKiller>().GetComponent<Collider>();
			CarTrafficVehicle car = s.ActiveCars()[0];
			// The killer from the shot collides with the impostor body, which makes the car real.
			Host.Collide(car.transform.Find("Impostor/CarBody").gameObject, killer);
			Assert.True(car.GetRealActive());
		}

		[Fact]
		public void WheelsTurnOnlyWhileTheCarMovesAlongThePath()
		{
			TrafficScene s = Started();
			CarTrafficVehicle car = s.ActiveCars()[0];
			Transform wheel = car.transform.Find("Impostor/CarBody/Wheel_BL");
			Quaternion before = wheel.localRotation;
			Host.Frame();
			// One frame of spline movement rotates the wheel, and half a second stopped by the
			// obstacle leaves it still.
			Assert.NotEqual(before, wheel.localRotation);

			car.SendMessage("OnTriggerStay", s.obstacle);
			before = wheel.localRotation;
			Host.Run(0.5f);
			Assert.Equal(before, wheel.localRotation);
		}
	}
}
