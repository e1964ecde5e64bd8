/*
 * Resolves and caches the counter this one belongs to (the immediate parent's Counter, else
 * itself) and every Counter under that one.
 */
using UnityEngine;

public class Counter : CuboidVirtualObject
{
	protected Counter topCounter;
	protected Counter[] allCounters;

	public Counter TopCounter
	{
		get
		{
			// Resolved once, so later reparenting does not update it.
			if (topCounter == null)
			{
				if (transform.parent != null && transform.parent.gameObject.GetComponent<Counter>() != null)
				{
					topCounter = transform.parent.gameObject.GetComponent<Counter>();
				}
				else
				{
					topCounter = this;
				}
			}

			return topCounter;
		}
	}

	protected Counter[] AllCounters
	{
		get
		{
			if (allCounters == null)
			{
				allCounters = TopCounter.GetComponentsInChildren<Counter>();
			}

			return allCounters;
		}
	}
}
