/*
 * Builds a CarShowHandler scene with three containers of named vehicles and drives it with key
 * presses and direct calls, printing which vehicles are active after each step. Each vehicle holds
 * a Wheels child with four named wheels. Build subscribes a sceneLoaded handler that creates the
 * objects, then loads scene 0. Shown walks the containers in a fixed order to list the active
 * vehicles, and Play runs Host.Frame between inputs so each printout follows at least one frame.
 */
using System;
using RALNEVAN.LowPolyCarPack;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	/// <summary>CarShowHandler with its three containers of vehicles, each with four wheels.</summary>
	public static class CarShowScene
	{
		/// <summary>
		/// Group 0 fills the 4x4 container, group 1 the car container and group 2 the van container
		/// in Build, so reordering these groups moves vehicles between containers.
		/// </summary>
		public static readonly string[][] Containers =
		{
			new[] { "Jeep", "Pickup" },
			new[] { "Sedan", "Coupe" },
			new[] { "Van" },
		};

		/// <summary>
		/// These names are created under every vehicle's Wheels child, and Play looks one up by the
		/// path Jeep/Wheels/Wheel_front_R, so renaming an entry here breaks that lookup.
		/// </summary>
		public static readonly string[] Wheels = { "Wheel_back_L", "Wheel_back_R", "Wheel_front_L", "Wheel_front_R" };

		public static CarShowHandler Build()
		{
			// Assigned only inside the sceneLoaded lambda, so Build returns null unless a scene
			// load was raised during Host.Load(0).
			CarShowHandler handler = null;
			// The lambda is never removed, so every later scene load creates another
			// CarShowHandler and its containers, which the already returned value does not see.
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				handler = new GameObject("CarShowHandler").AddComponent<CarShowHandler>();
				handler.Vehicle_4x4_Container = Container("Vehicle_4x4_Container", Containers[0]);
				handler.Vehicle_Car_Container = Container("Vehicle_Car_Container", Containers[1]);
				handler.Vehicle_Van_Container = Container("Vehicle_Van_Container", Containers[2]);
			};
			Host.Load(0);
			return handler;
		}

		static Transform Container(string name, string[] vehicles)
		{
			Transform container = new GameObject(name).transform;
			foreach (string vehicle in vehicles)
			{
				Transform body = new GameObject(vehicle).transform;
				body.parent = container;
				Transform wheels = new GameObject("Wheels").transform;
				wheels.parent = body;
				foreach (string wheel in Wheels)
				{
					new GameObject(wheel).transform.parent = wheels;
				}
			}
			return container;
		}

		/// <summary>The names of the vehicles that are shown.</summary>
		public static string Shown(CarShowHandler handler)
		{
			string shown = "";
			foreach (Transform container in new[] { handler.Vehicle_4x4_Container, handler.Vehicle_Car_Container, handler.Vehicle_Van_Container })
			{
				foreach (Transform vehicle in container)
				{
					// A comma goes before a name only once something has been added: an active
					// Jeep and Sedan give "Jeep,Sedan". activeSelf reads each vehicle's own flag
					// regardless of its container, and when no vehicle is active the result is an
					// empty string.
					shown += vehicle.gameObject.activeSelf ? (shown == "" ? "" : ",") + vehicle.name : "";
				}
			}
			return shown;
		}

		public static void Play()
		{
			CarShowHandler handler = Build();
			Host.Frame();
			Console.WriteLine("start: showing " + Shown(handler));
			Host.Press(KeyCode.A);
			Host.Frame();
			Console.WriteLine("A: showing " + Shown(handler));
			Host.Press(KeyCode.D);
			Host.Frame();
			Console.WriteLine("D: showing " + Shown(handler));
			// Both calls run before the next frame, so the printout shows the state after two
			// moves to the right within one frame.
			handler.GoToRight();
			handler.GoToRight();
			Host.Frame();
			Console.WriteLine("GoToRight twice in one frame: showing " + Shown(handler));
			handler.GoToLeft();
			Host.Frame();
			Console.WriteLine("GoToLeft: showing " + Shown(handler));
			// Find follows the slash-separated path through the container, vehicle, Wheels and
			// wheel levels that Container built.
			Transform wheel = handler.Vehicle_4x4_Container.Find("Jeep/Wheels/Wheel_front_R");
			Vector3 before = wheel.localEulerAngles;
			Host.Frame(0.01f);
			Console.WriteLine("Jeep Wheel_front_R: Rotator {0}, angles {1} then {2} 0.01 s later",
				wheel.GetComponent<Rotator>().rotationVector, before, wheel.localEulerAngles);
		}
	}
}
