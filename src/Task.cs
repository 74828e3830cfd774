using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs an IEnumerator as a coroutine on a hidden object that survives scene loads. The first step
/// runs on the next frame, so the creator can keep the Task before the routine reads it. The
/// routine may yield anything a coroutine yields; yielding another Task waits until that one stops.
/// A step that throws is logged and ends the task.
/// </summary>
public class Task
{
	private readonly IEnumerator routine;
	private bool running;

	public Task(IEnumerator routine, bool autoStart)
	{
		if (routine == null)
		{
			throw new ArgumentNullException("routine");
		}

		this.routine = routine;
		if (autoStart)
		{
			Start();
		}
	}

	/// <summary>
	/// True from the start until the routine ends, throws or is stopped.
	/// </summary>
	public bool Running
	{
		get { return running; }
	}

	/// <summary>
	/// Nothing of the routine runs after this.
	/// </summary>
	public void Stop()
	{
		running = false;
	}

	private void Start()
	{
		running = true;
		TaskRunner.Instance.StartCoroutine(Run());
	}

	private IEnumerator Run()
	{
		yield return null;

		while (running)
		{
			bool moved;
			try
			{
				moved = routine.MoveNext();
			}
			catch (Exception exception)
			{
				running = false;
				Debug.LogException(exception);
				yield break;
			}

			if (!moved)
			{
				running = false;
				yield break;
			}

			var awaitedTask = routine.Current as Task;
			if (awaitedTask != null)
			{
				while (running && awaitedTask.Running)
				{
					yield return null;
				}
			}
			else
			{
				yield return routine.Current;
			}
		}
	}

	/// <summary>
	/// The hidden component every task's coroutine runs on; made again if the engine forgot it.
	/// </summary>
	private class TaskRunner : MonoBehaviour
	{
		private static TaskRunner instance;

		public static TaskRunner Instance
		{
			get
			{
				if (instance == null)
				{
					var gameObject = new GameObject("TaskRunner");
					DontDestroyOnLoad(gameObject);
					instance = gameObject.AddComponent<TaskRunner>();
				}
				return instance;
			}
		}
	}
}
