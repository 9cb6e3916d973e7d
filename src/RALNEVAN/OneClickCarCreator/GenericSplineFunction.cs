using UnityEngine;
using System.Collections.Generic;

namespace RALNEVAN.OneClickCarCreator
{
	/// <summary>
	/// A Catmull-Rom curve through its points, sampled in a fixed number of steps once the last
	/// point is added. A curve whose last point repeats the first closes into a smooth loop.
	/// It can be read by length along it (GetPoint) or played step by step (UpdateUntilEnd).
	/// </summary>
	public class GenericSplineFunction
	{
		private const int DEFAULT_STEPS = 1000;

		private int steps;
		private List<Vector3> pointList = new List<Vector3>();
		private List<Vector3> sampleList = new List<Vector3>();
		private List<float> lengthList = new List<float>();

		private float actualStep = 0;
		private bool endState = false;



		public GenericSplineFunction() : this(DEFAULT_STEPS)
		{
		}



		public GenericSplineFunction(int steps)
		{
			this.steps = steps;
		}



		/// <summary>
		/// The last point builds the curve.
		/// </summary>
		public void AddPoint(Vector3 point, bool last)
		{
			pointList.Add(point);

			if (last)
			{
				Build();
			}
		}



		private void Build()
		{
			sampleList.Clear();
			lengthList.Clear();

			int segments = pointList.Count - 1;
			for (int i = 0; i <= steps; i++)
			{
				float t = segments * (float)i / steps;
				int segment = Mathf.Min((int)t, segments - 1);
				Vector3 sample = segments > 0 ? CatmullRom(segment, t - segment) : pointList[0];

				lengthList.Add(i == 0 ? 0 : lengthList[i - 1] + Vector3.Distance(sampleList[i - 1], sample));
				sampleList.Add(sample);
			}
		}



		private Vector3 CatmullRom(int segment, float t)
		{
			bool closed = pointList.Count > 2 && pointList[0] == pointList[pointList.Count - 1];
			Vector3 p0 = segment > 0 ? pointList[segment - 1] : (closed ? pointList[pointList.Count - 2] : pointList[0]);
			Vector3 p1 = pointList[segment];
			Vector3 p2 = pointList[segment + 1];
			Vector3 p3 = segment + 2 < pointList.Count ? pointList[segment + 2] : (closed ? pointList[1] : p2);

			return 0.5f * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t * t + (3 * p1 - p0 - 3 * p2 + p3) * t * t * t);
		}



		public float TotalLength
		{
			get
			{
				return lengthList[lengthList.Count - 1];
			}
		}



		/// <summary>
		/// The point at this length along the curve, from 0 to TotalLength.
		/// </summary>
		public Vector3 GetPoint(float length)
		{
			int index = lengthList.BinarySearch(Mathf.Clamp(length, 0, TotalLength));
			if (index >= 0)
			{
				return sampleList[index];
			}

			index = ~index;
			float part = (length - lengthList[index - 1]) / (lengthList[index] - lengthList[index - 1]);
			return Vector3.Lerp(sampleList[index - 1], sampleList[index], part);
		}



		/// <summary>
		/// Plays the curve from its first point again.
		/// </summary>
		public void Restart()
		{
			actualStep = 0;
			endState = false;
		}



		/// <summary>
		/// Jumps to the last point, where the curve stays until it is restarted.
		/// </summary>
		public void ForceEnd()
		{
			actualStep = steps;
			endState = true;
		}



		/// <summary>
		/// Moves on by this many of the curve's steps, stopping at the last point.
		/// </summary>
		public void UpdateUntilEnd(float increment)
		{
			actualStep += increment;
			if (actualStep >= steps)
			{
				ForceEnd();
			}
		}



		public Vector3 GetActualPoint()
		{
			int index = (int)actualStep;
			if (index >= steps)
			{
				return sampleList[steps];
			}

			return Vector3.Lerp(sampleList[index], sampleList[index + 1], actualStep - index);
		}



		public bool EndState
		{
			get
			{
				return endState;
			}
		}
	}
}
