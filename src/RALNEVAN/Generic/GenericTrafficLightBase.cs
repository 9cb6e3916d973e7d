using UnityEngine;

namespace RALNEVAN.Generic
{
	/// <summary>
	/// A light that cycles green and red once SetInitialState starts it. actualStateTime is the
	/// time left in the state.
	/// </summary>
	public class GenericTrafficLightBase : MonoBehaviour
	{
		public enum STATE {STATE_GREEN, STATE_RED};

		public float timeInGreen = 13;
		public float timeInRed = 13;
		public bool inversed = false;

		[HideInInspector] public STATE state = STATE.STATE_GREEN;
		[HideInInspector] public float actualStateTime = 0;

		private bool working = false;



		void Awake()
		{
			AwakeExtended();
		}



		/// <summary>
		/// Starts the cycle on green, or on red when inversed, with the whole state time left.
		/// </summary>
		public void SetInitialState()
		{
			working = true;
			SetState(inversed ? STATE.STATE_RED : STATE.STATE_GREEN);
		}



		private void SetState(STATE newState)
		{
			state = newState;
			actualStateTime = (state == STATE.STATE_GREEN) ? timeInGreen : timeInRed;
		}



		void Update()
		{
			if (working)
			{
				actualStateTime -= Time.deltaTime;
				if (actualStateTime <= 0)
				{
					SetState(state == STATE.STATE_GREEN ? STATE.STATE_RED : STATE.STATE_GREEN);
				}

				if (state == STATE.STATE_GREEN)
				{
					DoOnGreen();
				}
				else
				{
					DoOnRed();
				}
			}

			UpdateExtended();
		}



		public virtual bool GetRed()
		{
			return state == STATE.STATE_RED;
		}



		protected virtual void DoOnGreen()
		{

		}



		protected virtual void DoOnRed()
		{

		}



		protected virtual void AwakeExtended()
		{

		}



		protected virtual void UpdateExtended()
		{

		}
	}
}
