/*
 * Builds a traffic test bed from code and prints car positions and light state while feeding
 * contacts by hand. The scene holds a vehicle handler with a pool size, a four-point square loop
 * with one special branch, a traffic light zone, a killer thrower, and the colliders a car can
 * touch. Build fills the fields in a sceneLoaded handler, CarPrefab gives the path its one car
 * template, and Cars and ActiveCars read back whatever sits under the traffic container. Play
 * sends OnTriggerStay and OnTriggerEnter messages and calls Host.Collide to drive the cars'
 * reactions.
 */
using System;
using System.Collections.Generic;
using RALNEVAN.Basics;
using RALNEVAN.Characters.FirstPerson;
using RALNEVAN.FastTrafficSystem;
using RALNEVAN.Generic;
using RALNEVAN.OneClickCarCreator;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	/// <summary>
	/// A handler, a camera above a square loop of four waypoints with a car prefab, a traffic
	/// light zone, a killer thrower under the camera, and the things a car can touch: an
	/// obstacle, a non-stop zone, a scary zone and the player.
	/// </summary>
	public class TrafficScene
	{
		public TrafficVehicleHandler handler;
		public TrafficVehiclePath path;
		/// <summary>
		/// Corners of the loop in order; points[i] links to points[i + 1], wrapping, so Point_4
		/// leads back to Point_1.
		/// </summary>
		public TrafficVehiclePathPoint[] points;
		/// <summary>
		/// Reachable only from Point_1, with probability 50.
		/// </summary>
		public TrafficVehiclePathPoint special;
		public ComplexTrafficLight light;
		public GenericTrafficVehicleKillerThrower thrower;
		/// <summary>
		/// Created at the origin with default boxes; Play passes them to cars as message arguments.
		/// </summary>
		public Collider obstacle, nonStopZone, scaryZone, player;

		/// <summary>
		/// maxPool is copied into the handler when the scene loads, and defaults to 6.
		/// </summary>
		public static TrafficScene Build(int maxPool = 6)
		{
			TrafficScene s = new TrafficScene();
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				s.handler = new GameObject("TrafficVehicleHandler").AddComponent<TrafficVehicleHandler>();
				s.handler.maxPool = maxPool;

				GameObject camera = new GameObject("MainCamera");
				camera.tag = "MainCamera";
				camera.AddComponent<Camera>();
				camera.AddComponent<WeAreTheMainCamera>();
				// At (50, 30, 50) and pitched 90 degrees, the camera looks straight down onto the
				// centre of the 100 by 100 loop.
				camera.transform.position = new Vector3(50, 30, 50);
				camera.transform.rotation = Quaternion.Euler(90, 0, 0);
				s.thrower = Child(camera, "KillerThrower").AddComponent<GenericTrafficVehicleKillerThrower>();
				// Set after parenting and in world space, so the thrower faces world forward
				// instead of pointing down with the camera.
				s.thrower.transform.rotation = Quaternion.identity;
				Child(null, "Ground").AddComponent<BoxCollider>().size = new Vector3(400, 0.1f, 400);

				s.path = new GameObject("Path_1").AddComponent<TrafficVehiclePath>();
				s.path.TrafficVehiclePrefabList.Add(CarPrefab("Taxi"));
				Vector3[] corners = { new Vector3(0, 1.5f, 0), new Vector3(100, 1.5f, 0), new Vector3(100, 1.5f, 100), new Vector3(0, 1.5f, 100) };
				s.points = Array.ConvertAll(corners, c => Child(s.path.gameObject, "Point").AddComponent<TrafficVehiclePathPoint>());
				for (int i = 0; i < s.points.Length; i++)
				{
					s.points[i].name = "Point_" + (i + 1);
					s.points[i].index = i;
					s.points[i].transform.position = corners[i];
					s.points[i].gameObject.AddComponent<BoxCollider>().isTrigger = true;
					// (i + 1) % 4 closes the loop: i = 3 gives 0.
					s.points[i].LinkedNormalPathPoint = s.points[(i + 1) % s.points.Length];
				}
				s.special = Child(s.path.gameObject, "Special_1").AddComponent<TrafficVehiclePathPoint>();
				s.special.type = TrafficVehiclePathPoint.cType.special;
				s.special.probability = 50;
				// Only Point_1 has a special link, and Play samples its random pick 300 times.
				s.points[0].LinkedSpecialTrafficVehiclePathPointList.Add(s.special);

				ComplexTrafficLightsZone zone = new GameObject("LightsZone").AddComponent<ComplexTrafficLightsZone>();
				zone.synchronizationTime = 6;
				zone.timeInOrange = 2;
				GameObject group = Child(zone.gameObject, "LightsGroup");
				group.AddComponent<ComplexTrafficLightsGroup>();
				s.light = Child(group, "Light_1").AddComponent<ComplexTrafficLight>();
				s.light.gameObject.AddComponent<MeshRenderer>();
				s.light.gameObject.AddComponent<BoxCollider>().isTrigger = true;
				// The light sits halfway along the edge from Point_2 at (100, 0) to Point_3 at
				// (100, 100) in x and z.
				s.light.transform.position = new Vector3(100, 1.5f, 50);
				Child(s.light.gameObject, "TimeText").AddComponent<TextMesh>();

				s.obstacle = Child(null, "Obstacle").AddComponent<BoxCollider>();
				s.obstacle.gameObject.AddComponent<GenericObstacleBase>();
				s.nonStopZone = Child(null, "NonStopZone").AddComponent<BoxCollider>();
				s.nonStopZone.gameObject.AddComponent<NonStopZone>();
				s.scaryZone = Child(null, "ScaryZone").AddComponent<BoxCollider>();
				s.scaryZone.gameObject.AddComponent<ScaryZone>();
				s.player = Child(null, "Player").AddComponent<BoxCollider>();
				s.player.gameObject.AddComponent<RALNEVANFirstPersonController>();
				Child(s.player.gameObject, "PlayerCamera").AddComponent<Camera>();
			};
			Host.Load(0);
			return s;
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent ? parent.transform : null, false);
			return go;
		}

		/// <summary>
		/// A car: a trigger on its root, "Real" with a CarController, and "Impostor" with a box, a
		/// body and the impostor script, holding "CarBody" with its wheels.
		/// </summary>
		static CarTrafficVehicle CarPrefab(string name)
		{
			GameObject car = Host.Prefab(new GameObject(name));
			car.AddComponent<BoxCollider>().isTrigger = true;
			Child(car, "Real").AddComponent<CarController>();
			GameObject impostor = Child(car, "Impostor");
			impostor.AddComponent<BoxCollider>();
			impostor.AddComponent<Rigidbody>();
			impostor.AddComponent<GenericTrafficVehicleImpostor>();
			GameObject body = Child(impostor, "CarBody");
			// CarBody's box is 2 wide, 1.5 high and 4 long; Play collides the thrown sphere with
			// this object.
			body.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
			body.AddComponent<Rigidbody>();
			foreach (string wheel in new[] { "Wheel_FL", "Wheel_FR", "Wheel_BL", "Wheel_BR" })
			{
				// forward is true only for Wheel_FL and Wheel_FR.
				Child(body, wheel).AddComponent<CarTrafficVehicleWheelsRotator>().forward = wheel.StartsWith("Wheel_F");
			}
			CarTrafficVehicle traffic = car.AddComponent<CarTrafficVehicle>();
			traffic.impostorMaxSpeed = 0.2f;
			return traffic;
		}

		/// <summary>Every pooled car, free or not.</summary>
		public List<CarTrafficVehicle> Cars()
		{
			List<CarTrafficVehicle> cars = new List<CarTrafficVehicle>();
			// The container is found by name and must exist when this runs. Each of its children
			// is treated as a pool and searched with inactive cars included.
			foreach (Transform pool in GameObject.Find(BasicDefines.TRAFFIC_VEHICLES_CONTAINER_NAME).transform)
			{
				cars.AddRange(pool.GetComponentsInChildren<CarTrafficVehicle>(true));
			}
			return cars;
		}

		public List<CarTrafficVehicle> ActiveCars()
		{
			// A car counts as active by its own flag, whatever its pool's flag is.
			return Cars().FindAll(c => c.gameObject.activeSelf);
		}

		void Report(string when)
		{
			Console.WriteLine(when + ":");
			foreach (CarTrafficVehicle car in ActiveCars())
			{
				// The ", real" suffix appears when GetRealActive returns true.
				Console.WriteLine("  {0} at {1} facing {2}{3}", car.name, car.transform.position, car.transform.forward, car.GetRealActive() ? ", real" : "");
			}
			Console.WriteLine("  light {0}, {1}", light.transform.Find("TimeText").GetComponent<TextMesh>().text, light.GetRed() ? "red" : "green");
		}

		public static void Play()
		{
			TrafficScene s = Build();
			Host.Frame();
			Host.Frame();
			List<CarTrafficVehicle> all = s.Cars();
			// Lists each pooled car as pool/name with its active flag, read after two frames.
			Console.WriteLine("pool: " + string.Join(", ", all.ConvertAll(c => c.transform.parent.name + "/" + c.name + (c.gameObject.activeSelf ? " (active)" : " (free)"))));
			Host.Frame();
			s.Report("after 3 frames");
			Host.Run(3);
			s.Report("after 3 s");

			// Play indexes cars[0] through cars[3], so at least four cars must be active by here;
			// the list order follows the container hierarchy.
			List<CarTrafficVehicle> cars = s.ActiveCars();
			Vector3 before = cars[0].transform.position;
			// OnTriggerStay is delivered by SendMessage with the obstacle collider. The distances
			// show how far the car moves over the next 0.5 s, then 0.4 s, then another 0.5 s.
			cars[0].SendMessage("OnTriggerStay", s.obstacle);
			Host.Run(0.5f);
			Vector3 stopped = cars[0].transform.position;
			Host.Run(0.4f);
			Console.WriteLine("{0} touches the obstacle: moved {1:F1} in the next 0.5 s, then {2:F1} in 0.4 s; {3:F1} in the 0.5 s after that",
				cars[0].name, Vector3.Distance(before, stopped), Vector3.Distance(stopped, cars[0].transform.position), Distance(cars[0], 0.5f));
			// Both zone messages are sent before a single 0.5 s measurement, so the printed
			// distance reflects them together.
			cars[1].SendMessage("OnTriggerStay", s.nonStopZone);
			cars[1].SendMessage("OnTriggerStay", s.scaryZone);
			Console.WriteLine("{0} in a non-stop and a scary zone: moved {1:F1} in 0.5 s", cars[1].name, Distance(cars[1], 0.5f));
			cars[1].SendMessage("OnTriggerStay", s.player);
			Console.WriteLine("{0} touches the player: real {1}", cars[1].name, cars[1].GetRealActive());

			Host.Release("ShootButton");
			Host.Frame();
			GameObject sphere = UnityEngine.Object.FindObjectOfType<GenericTrafficVehicleKiller>().gameObject;
			Console.WriteLine("ShootButton released: a sphere flies at {0}", sphere.GetComponent<Rigidbody>().velocity);
			Host.Collide(cars[2].transform.Find("Impostor/CarBody").gameObject, sphere.GetComponent<Collider>());
			Console.WriteLine("the sphere hits {0}'s impostor: real {1}", cars[2].name, cars[2].GetRealActive());

			int specials = 0;
			for (int i = 0; i < 300; i++)
			{
				// Counts picks equal to Special_1. The print counts every other pick as Point_2,
				// Point_1's only normal link.
				specials += s.points[0].GetRandomPathPoint() == s.special ? 1 : 0;
			}
			Console.WriteLine("Point_1 picks Point_2 {0} and Special_1 {1} times in 300", 300 - specials, specials);
			// The target is set to Point_1 before OnTriggerEnter carries Point_1's collider, and
			// the print shows what targetPathPoint is afterwards.
			cars[3].targetPathPoint = s.points[0];
			cars[3].SendMessage("OnTriggerEnter", s.points[0].GetComponent<Collider>());
			Console.WriteLine("{0} reaches Point_1: its next target is {1}", cars[3].name, cars[3].targetPathPoint.name);

			for (int i = 0; i < 4; i++)
			{
				// Four rounds of 2 s each, with a report after every round.
				Host.Run(2);
				s.Report("2 s later");
			}
		}

		static float Distance(Component car, float seconds)
		{
			Vector3 from = car.transform.position;
			Host.Run(seconds);
			// This is a straight-line distance, so a car that turns a corner shows less than the
			// path it drove; 3 units along x then 4 along z prints 5.
			return Vector3.Distance(from, car.transform.position);
		}
	}
}
