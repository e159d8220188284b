using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A list of steps set in the scene. Entering a step runs its actions and starts its subsequences;
/// the first subsequence to complete aborts the others and the next step is entered. A step without
/// subsequences goes straight on, and after the last step the sequence rests.
/// </summary>
public class Sequence : FullInspector.BaseBehavior
{
	[Serializable]
	public class Step
	{
		public List<EventDelegate> actions = new List<EventDelegate>();
		public List<Subsequence> subsequences = new List<Subsequence>();
	}

	/// <summary>
	/// One way the sequence can wait in a step, such as a button press; it calls Completed when it
	/// is done.
	/// </summary>
	public abstract class Subsequence : FullInspector.BaseBehavior
	{
		private Sequence sequence;
		private bool running;

		internal void Run(Sequence owner)
		{
			sequence = owner;
			running = true;
			RunSubsequence();
		}

		internal void Abort()
		{
			if (running)
			{
				running = false;
				AbortSelf();
			}
		}

		protected abstract void RunSubsequence();

		protected abstract bool AbortSelf();

		protected void Completed()
		{
			// A subsequence that was aborted, or has completed already, no longer moves the sequence.
			if (running)
			{
				running = false;
				sequence.SubsequenceCompleted(this);
			}
		}
	}

	public List<Step> steps;

	private int current = -1;

	public void Execute()
	{
		MoveTo(0);
	}

	/// <summary>
	/// Aborts whatever the current step still runs and enters the given step.
	/// </summary>
	public void MoveTo(int step)
	{
		if (current >= 0 && current < steps.Count)
		{
			foreach (Subsequence s in steps[current].subsequences)
			{
				s.Abort();
			}
		}
		Enter(step);
	}

	private void Enter(int step)
	{
		for (; step < steps.Count; step++)
		{
			current = step;
			EventDelegate.Execute(steps[step].actions);
			if (current != step)
			{
				// An action moved the sequence on itself.
				return;
			}
			if (steps[step].subsequences.Count > 0)
			{
				foreach (Subsequence s in steps[step].subsequences)
				{
					if (current == step)
					{
						s.Run(this);
					}
				}
				return;
			}
		}
		current = steps.Count;
	}

	private void SubsequenceCompleted(Subsequence completed)
	{
		if (current < 0 || current >= steps.Count || !steps[current].subsequences.Contains(completed))
		{
			return;
		}
		foreach (Subsequence s in steps[current].subsequences)
		{
			if (s != completed)
			{
				s.Abort();
			}
		}
		Enter(current + 1);
	}
}
