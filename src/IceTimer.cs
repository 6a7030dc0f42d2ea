using System;
using UnityEngine;

/// <summary>
/// A timer counted in frames' time: each interval it calls onTick, and after count intervals
/// onComplete once. The timers are behaviours on a hidden object of their own.
/// </summary>
public class IceTimer : MonoBehaviour
{
	private static GameObject _holder;

	private float interval;
	private int count;
	private float elapsed;
	private Action onTick;
	private Action onComplete;

	/// <summary>
	/// Either callback may be null.
	/// </summary>
	public static void Start(float interval, int count, Action onTick, Action onComplete)
	{
		if (!_holder)
		{
			_holder = new GameObject("_timer");
			DontDestroyOnLoad(_holder);
		}
		IceTimer timer = _holder.AddComponent<IceTimer>();
		timer.interval = interval;
		timer.count = count;
		timer.onTick = onTick;
		timer.onComplete = onComplete;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		while (enabled && elapsed >= interval)
		{
			elapsed -= interval;
			count--;
			if (onTick != null)
				onTick();
			if (count <= 0)
			{
				enabled = false;
				if (onComplete != null)
					onComplete();
			}
		}
	}
}
