/*
 * Builds a car showroom from code and exercises the Viewer's selection, colour, panel and level
 * menu calls, printing the state after each. Build hooks sceneLoaded before loading scene 0. Index
 * 0 creates the Viewer with six inactive vehicles, matching body and rim materials, a spotlight,
 * panels and labels, and index 1 adds LoadLevel. Play then prints PlayerPrefs keys and static
 * fields of EVP.VehicleManager and LoadLevel after the calls.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Scene 0 is the showroom (Viewer with six vehicles, their materials, panels and spotlight),
	/// scene 1 holds LoadLevel, and every other index is an empty level.
	/// </summary>
	public static class ShowroomScene
	{
		/// <summary>
		/// objects, car_materials and car_rims_materials are all built from this array, so index i
		/// of each belongs to the same vehicle; for example, car_materials[0] is Body_Sport_4.
		/// </summary>
		public static readonly string[] Vehicles = { "Sport_4", "Sport_6", "Sport_7", "Truck_Sport_8", "Motor1", "Motor2" };

		public static Viewer Build()
		{
			// Set only inside the handler, so Build returns null unless scene 0 loaded during
			// Host.Load(0). Later loads of scene 0 make new Viewers that the caller never
			// receives.
			Viewer viewer = null;
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				// Printed for every load while the process runs, because the handler is never
				// removed.
				Console.WriteLine("scene " + scene.buildIndex + " loaded");
				if (scene.buildIndex == 0)
				{
					viewer = BuildShowroom();
				}
				else if (scene.buildIndex == 1)
				{
					new GameObject("LoadLevel").AddComponent<LoadLevel>();
				}
			};
			Host.Load(0);
			return viewer;
		}

		static Viewer BuildShowroom()
		{
			Viewer viewer = new GameObject("Viewer").AddComponent<Viewer>();
			// All six vehicles start inactive. Show needs at least one of them active when it
			// runs, or reading the name of a null result throws.
			viewer.objects = Array.ConvertAll(Vehicles, Inactive);
			viewer.car_materials = Array.ConvertAll(Vehicles, n => new Material { name = "Body_" + n });
			viewer.car_rims_materials = Array.ConvertAll(Vehicles, n => new Material { name = "Rim_" + n });
			viewer.lightSpot = new GameObject("Spotlight").AddComponent<Light>();
			viewer.lightSpot.spotAngle = 11;
			viewer.colorChassis = Inactive("ColorChassisPanel");
			viewer.colorWheels = Inactive("ColorWheelsPanel");
			viewer.colorChassisText = Label("ColorChassisText");
			viewer.colorWheelsText = Label("ColorWheelsText");
			// Of the panels built here, only the colour pane starts active.
			viewer.colorsPane = new GameObject("ColorsPane");
			viewer.levels = Inactive("Levels");
			viewer.typeOfLevel = Inactive("TypeOfLevel");
			return viewer;
		}

		static GameObject Inactive(string name)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			return go;
		}

		static Text Label(string name)
		{
			Text text = new GameObject(name).AddComponent<Text>();
			// Outline gives each label an effectColor, which Play prints after every toggle.
			text.gameObject.AddComponent<Outline>();
			return text;
		}

		static void Show(Viewer viewer, string what)
		{
			// Takes the first active vehicle in array order, so if several are active only the
			// first is reported.
			GameObject shown = Array.Find(viewer.objects, o => o.activeSelf);
			// The spot angle is printed with no decimals and the intensity with one.
			Console.WriteLine("{0}: showing {1}, colour pane {2}, spotlight {3:F0} deg x{4:F1}", what, shown.name,
				viewer.colorsPane.activeSelf ? "on" : "off", viewer.lightSpot.spotAngle, viewer.lightSpot.intensity);
		}

		public static void Play()
		{
			Viewer viewer = Build();
			Host.Frame();
			Show(viewer, "start");
			Host.Run(1);
			Show(viewer, "after 1 s");
			viewer.carColor(3);
			Host.Run(3);
			Console.WriteLine("carColor(3): saved car={0}, Sport_4 body {1}", PlayerPrefs.GetInt("car"), viewer.car_materials[0].color);
			viewer.carRimColor(1);
			Console.WriteLine("carRimColor(1): saved rim={0}, Sport_4 rim {1}", PlayerPrefs.GetInt("rim"), viewer.car_rims_materials[0].color);
			viewer.Previous();
			Show(viewer, "Previous");
			viewer.Next();
			Show(viewer, "Next");
			// Three more Next calls are made, then one frame runs before printing.
			for (int i = 0; i < 3; i++)
			{
				viewer.Next();
			}
			Host.Frame();
			Show(viewer, "Next x3");
			viewer.carColor(2);
			// By the Vehicles order, body slots 3 and 4 belong to Truck_Sport_8 and Motor1.
			Console.WriteLine("truck carColor(2): body slots 3 and 4 {0} {1}", viewer.car_materials[3].color, viewer.car_materials[4].color);
			viewer.toggleColorChassis();
			Console.WriteLine("toggleColorChassis: panel {0}, outline {1}", viewer.colorChassis.activeSelf, viewer.colorChassisText.GetComponent<Outline>().effectColor);
			// Toggled twice in a row, so the two printouts show the panel and outline after each
			// toggle.
			viewer.toggleColorChassis();
			Console.WriteLine("toggleColorChassis: panel {0}, outline {1}", viewer.colorChassis.activeSelf, viewer.colorChassisText.GetComponent<Outline>().effectColor);
			viewer.toggleColorWheels();
			Console.WriteLine("toggleColorWheels: panel {0}, outline {1}", viewer.colorWheels.activeSelf, viewer.colorWheelsText.GetComponent<Outline>().effectColor);
			viewer.StartGG();
			Console.WriteLine("StartGG: levels {0}, type of level {1}", viewer.levels.activeSelf, viewer.typeOfLevel.activeSelf);
			viewer.openLevel(2);
			Console.WriteLine("openLevel(2): levels {0}, type of level {1}", viewer.levels.activeSelf, viewer.typeOfLevel.activeSelf);
			viewer.selectedTypeOflevel(1);
			Console.WriteLine("selectedTypeOflevel(1): defaultVehicle={0} isTargetDerby={1} levelIndex={2}",
				EVP.VehicleManager.defaultVehicle, EVP.VehicleManager.isTargetDerby, LoadLevel.levelIndex);
			Host.Run(0.1f);
		}
	}
}
