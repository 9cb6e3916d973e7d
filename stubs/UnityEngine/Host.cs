// Plain stand-in for the Unity engine: what only the host calls, in one place. It loads scenes,
// runs frames, presses keys and clears the world between runs.
using System;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Loads a scene now: SceneManager.sceneLoaded handlers build it, then it wakes.</summary>
		public static void Load(int index)
		{
			World.LoadScene(index);
		}

		/// <summary>Marks an object built in code as a prefab: kept out of the world, only cloned.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.isPrefab = true;
			return go;
		}

		/// <summary>Runs one frame of step seconds, scaled by Time.timeScale.</summary>
		public static void Frame(float step = 1f / 60f)
		{
			Time.frameCount++;
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			World.Frame();
			Input.pressed.Clear();
			Input.buttonsUp.Clear();
		}

		public static void Run(float seconds, float step = 1f / 60f)
		{
			for (float t = 0; t < seconds - step / 2; t += step)
			{
				Frame(step);
			}
		}

		public static void Press(KeyCode key)
		{
			Input.pressed.Add(key);
		}

		/// <summary>Sets an input axis ("Horizontal", "Mouse X", "Mouse ScrollWheel", …) until it is set again.</summary>
		public static void SetAxis(string axis, float value)
		{
			Input.axes[axis] = value;
		}

		/// <summary>Holds or lets go a mouse button.</summary>
		public static void HoldMouse(int button, bool held)
		{
			if (held)
			{
				Input.mouseButtons.Add(button);
			}
			else
			{
				Input.mouseButtons.Remove(button);
			}
		}

		/// <summary>Gives an Animation a clip of this many seconds.</summary>
		public static void AddClip(Animation animation, string name, float length)
		{
			animation.states[name] = new AnimationState { length = length };
		}

		/// <summary>Releases a virtual button: GetButtonUp is true in the next frame.</summary>
		public static void Release(string button)
		{
			Input.buttonsUp.Add(button);
		}

		/// <summary>Delivers OnCollisionEnter to target, as a hit by other.</summary>
		public static void Collide(GameObject target, Collider other)
		{
			target.SendMessage("OnCollisionEnter", new Collision(other));
		}

		/// <summary>Empties the world, time, input, saved prefs and scene handlers.</summary>
		public static void Reset()
		{
			World.Reset();
			SceneManagement.SceneManager.ClearHandlers();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Input.pressed.Clear();
			Input.buttonsUp.Clear();
			Input.axes.Clear();
			Input.mouseButtons.Clear();
			Time.fixedDeltaTime = 0.02f;
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
			PlayerPrefs.values.Clear();
			Random.generator = new System.Random(0);
		}
	}
}
