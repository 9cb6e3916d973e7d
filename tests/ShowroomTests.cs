/*
 * Drives the showroom Viewer through scenes from ShowroomScene.Build and advances the simulated
 * loop with Host.Frame and Host.Run. Each test then checks which vehicle object is active, the
 * material colours, the "car" and "rim" PlayerPrefs keys, panel and outline states, and scene
 * loads. Every test builds its own viewer, and some write PlayerPrefs before Build so that
 * start-up reads them. The stepping tests rely on the scene's vehicle order: Sport_4, Sport_6, an
 * unnamed third, Truck_Sport_8, Motor1 and Motor2. They reach a vehicle by counting Previous or
 * Next calls from index 0.
 */
using System;
using System.Collections.Generic;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class ShowroomTests : Scene
	{
		static Color Html(string html)
		{
			// The parse result is discarded, so every literal passed in must be a valid HTML
			// colour.
			ColorUtility.TryParseHtmlString(html, out Color c);
			return c;
		}

		/// <summary>Unity's approximate colour equality, which the scripts use.</summary>
		static void Same(Color expected, Color actual)
		{
			// The message prints both colours so that a failed blend shows how far off it was.
			Assert.True(expected == actual, expected + " != " + actual);
		}

		static GameObject Shown(Viewer viewer)
		{
			return Array.Find(viewer.objects, o => o.activeSelf);
		}

		[Fact]
		public void StartShowsTheFirstVehicleWithTheSavedColours()
		{
			// The saved indices are written before Build so that the viewer's start-up reads them.
			PlayerPrefs.SetInt("car", 3);
			PlayerPrefs.SetInt("rim", 5);
			Viewer viewer = ShowroomScene.Build();
			// Eight seconds lets the body blend finish. The body is compared approximately with
			// Same, but the rim colour is compared exactly, because it is set at once.
			Host.Run(8);

			Assert.Equal("Sport_4", Shown(viewer).name);
			Assert.True(viewer.colorsPane.activeSelf);
			Same(Html("#BA0000FF"), viewer.car_materials[0].color);
			Assert.Equal(Html("#B98600FF"), viewer.car_rims_materials[0].color);
		}

		[Fact]
		public void WithNothingSavedTheColoursAreIndexZero()
		{
			Viewer viewer = ShowroomScene.Build();
			Host.Frame();

			// With no saved keys, index zero is used: the blend target is #0009BA and the rim is
			// plain blue.
			Assert.Equal(Html("#0009BAFF"), viewer.colorChanged);
			Assert.Equal(Color.blue, viewer.car_rims_materials[0].color);
		}

		[Fact]
		public void NextAndPreviousWrapRoundBothEndsAndResetTheSpotlight()
		{
			Viewer viewer = ShowroomScene.Build();
			Host.Run(1);
			Assert.True(viewer.lightSpot.spotAngle >= 75 && viewer.lightSpot.intensity >= 3);

			// Previous from index 0 wraps to the last vehicle. It drops the spotlight to angle 11
			// and intensity 1, and the next frame raises the angle to 13.
			viewer.Previous();
			Assert.Equal("Motor2", Shown(viewer).name);
			Assert.Equal(11, viewer.lightSpot.spotAngle);
			Assert.Equal(1, viewer.lightSpot.intensity);
			Host.Frame();
			Assert.Equal(13, viewer.lightSpot.spotAngle);

			viewer.Next();
			Assert.Equal("Sport_4", Shown(viewer).name);
			viewer.Next();
			Assert.Equal("Sport_6", Shown(viewer).name);
			Assert.Single(Array.FindAll(viewer.objects, o => o.activeSelf));
		}

		[Fact]
		public void TheColourPaneShowsOnlyForColourableNames()
		{
			Viewer viewer = ShowroomScene.Build();
			// The rename happens before the first frame, so the viewer sees "Bus" when it steps
			// onto index 1.
			viewer.objects[1].name = "Bus";
			Host.Frame();

			viewer.Next();
			Assert.False(viewer.colorsPane.activeSelf);
			viewer.Previous();
			Assert.True(viewer.colorsPane.activeSelf);
		}

		[Fact]
		public void BodyColourBlendsInWhileTrucksTakeItAtOnceOnSlotsThreeAndFour()
		{
			Viewer viewer = ShowroomScene.Build();
			Host.Frame();
			// The index is saved and colorChanged takes the target at once, while the material
			// itself moves toward black over time.
			viewer.carColor(4);
			Assert.Equal(4, PlayerPrefs.GetInt("car"));
			Assert.Equal(Color.black, viewer.colorChanged);
			Host.Run(0.5f);
			Color halfway = viewer.car_materials[0].color;
			Assert.True(halfway != Color.white && halfway != Color.black);
			Host.Run(8);
			Same(Color.black, viewer.car_materials[0].color);

			// Three steps back from index 0 go 0 → 5 → 4 → 3, landing on the truck.
			for (int i = 0; i < 3; i++)
			{
				viewer.Previous();
			}
			Assert.Equal("Truck_Sport_8", Shown(viewer).name);
			viewer.carColor(1);
			viewer.carRimColor(3);
			// On the truck the body colour goes straight into material slots 3 and 4, and the rim
			// colour into rim slot 4.
			Assert.Equal(Color.green, viewer.car_materials[3].color);
			Assert.Equal(Color.green, viewer.car_materials[4].color);
			Assert.Equal(Color.red, viewer.car_rims_materials[4].color);
			Assert.Equal(3, PlayerPrefs.GetInt("rim"));
		}

		[Fact]
		public void TheTruckKeepsItsColourWhileTheLastCarsBlendIsPending()
		{
			Viewer viewer = ShowroomScene.Build();
			Host.Frame();
			// A blend toward slot-2 colour is still pending when the truck is coloured green. Two
			// seconds later, slot 3 must still hold green.
			viewer.carColor(2);
			for (int i = 0; i < 3; i++)
			{
				viewer.Previous();
			}
			viewer.carColor(1);
			Host.Run(2);
			Assert.Equal(Color.green, viewer.car_materials[3].color);
		}

		[Fact]
		public void VehiclesTheMaterialLookupDoesNotKnowAreColouredWithoutErrors()
		{
			Viewer viewer = null;
			// Errors runs the action, and the test expects it to return an empty string. Objects 1
			// and 5 are renamed so that colouring hits names outside the material lookup.
			string errors = Errors(() =>
			{
				viewer = ShowroomScene.Build();
				viewer.objects[1].name = "Sedan";
				viewer.objects[5].name = "Truck";
				Host.Frame();
				viewer.Next();
				viewer.carColor(1);
				viewer.carRimColor(2);
				Host.Frame();
				// From index 1, two steps back wrap to index 5, the renamed "Truck".
				viewer.Previous();
				viewer.Previous();
				viewer.carColor(1);
				Host.Frame();
			});
			Assert.Equal("", errors);
			Assert.Equal("Truck", Shown(viewer).name);
			Assert.Equal(Color.green, viewer.car_materials[3].color);
		}

		[Fact]
		public void MotorbikesUseTheReversedSlots()
		{
			Viewer viewer = ShowroomScene.Build();
			Host.Frame();
			viewer.Previous();
			viewer.Previous();
			Assert.Equal("Motor1", Shown(viewer).name);
			// For Motor1 the rim colour lands in rim slot 5 while slot 4 keeps white.
			viewer.carRimColor(2);
			Assert.Equal(Color.yellow, viewer.car_rims_materials[5].color);
			Assert.Equal(Color.white, viewer.car_rims_materials[4].color);
		}

		[Fact]
		public void TogglesSwitchTheirPanelAndOutline()
		{
			Viewer viewer = ShowroomScene.Build();
			Host.Frame();

			viewer.toggleColorWheels();
			Assert.True(viewer.colorWheels.activeSelf);
			// Opening a panel turns its label outline white.
			Assert.Equal(Color.white, viewer.colorWheelsText.GetComponent<Outline>().effectColor);
			viewer.toggleColorWheels();
			Assert.False(viewer.colorWheels.activeSelf);
			// Closing it restores the outline to #00447E at half alpha (0x80).
			Assert.Equal(new Color(0, 0x44 / 255f, 0x7E / 255f, 0x80 / 255f), viewer.colorWheelsText.GetComponent<Outline>().effectColor);
			viewer.toggleColorChassis();
			Assert.True(viewer.colorChassis.activeSelf);
			Assert.Equal(Color.white, viewer.colorChassisText.GetComponent<Outline>().effectColor);
		}

		static List<int> Loads()
		{
			List<int> loads = new List<int>();
			// The handler records build indices and is never unsubscribed.
			SceneManager.sceneLoaded += (scene, mode) => loads.Add(scene.buildIndex);
			return loads;
		}

		[Fact]
		public void ChosenLevelLoadsThroughSceneOne()
		{
			Viewer viewer = ShowroomScene.Build();
			List<int> loads = Loads();
			Host.Frame();
			viewer.Next();
			// With vehicle index 1 selected, level 2 in mode 1 sets default vehicle 1, derby on,
			// and target scene 3. Loading then passes through scene 1 before scene 3. Afterwards
			// the viewer object is destroyed, so it converts to false.
			viewer.StartGG();
			Assert.True(viewer.levels.activeSelf);
			viewer.openLevel(2);
			Assert.False(viewer.levels.activeSelf);
			Assert.True(viewer.typeOfLevel.activeSelf);
			viewer.selectedTypeOflevel(1);

			Assert.Equal(1, EVP.VehicleManager.defaultVehicle);
			Assert.True(EVP.VehicleManager.isTargetDerby);
			Assert.Equal(3, LoadLevel.levelIndex);
			Host.Frame();
			Host.Frame();
			Host.Frame();
			Assert.Equal(new[] { 1, 3 }, loads);
			Assert.False(viewer);
		}

		[Theory]
		[InlineData(4, 1, 0, 7, false)]
		[InlineData(5, 3, 0, 12, false)]
		[InlineData(4, 9, 2, 15, true)]
		public void MotorbikesAndOtherLevelsPickTheirOwnScenes(int previousSteps, int level, int mode, int scene, bool derby)
		{
			Viewer viewer = ShowroomScene.Build();
			Host.Frame();
			// Stepping back 6 − previousSteps times from index 0 lands on index previousSteps. For
			// example, 4 gives two steps (0 → 5 → 4), which is Motor1.
			for (int i = 0; i < 6 - previousSteps; i++)
			{
				viewer.Previous();
			}
			// Default vehicle is preset to −1 and must stay −1, so these choices leave it
			// untouched.
			EVP.VehicleManager.defaultVehicle = -1;
			viewer.openLevel(level);
			viewer.selectedTypeOflevel(mode);

			Assert.Equal(scene, LoadLevel.levelIndex);
			Assert.Equal(derby, EVP.VehicleManager.isTargetDerby);
			Assert.Equal(-1, EVP.VehicleManager.defaultVehicle);
		}
	}
}
