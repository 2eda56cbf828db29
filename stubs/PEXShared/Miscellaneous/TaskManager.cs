using System;
using System.Collections.Generic;
using System.Threading;
using PEXShared.util.logging;

namespace PEXShared.Miscellaneous
{
	/// <summary>
	/// Runs callbacks on a worker thread after a delay. Each task has an ID (never 0) that
	/// RemoveTask takes to cancel it.
	/// </summary>
	public static class TaskManager
	{
		public delegate void TaskCallback();

		private class Task
		{
			public TaskCallback Callback;
			public string Name;
			public bool bOnce;
			public Timer Timer;
		}

		private static readonly Dictionary<int, Task> Tasks = new Dictionary<int, Task>();
		private static int LastID = 0;

		/// <summary>
		/// Runs callback once after delay milliseconds.
		/// </summary>
		public static int AddTask(TaskCallback callback, double delay, string name)
		{
			return AddTask(callback, (int) delay, true, name);
		}

		/// <summary>
		/// Runs callback after delay milliseconds: once when bOnce, otherwise every delay
		/// milliseconds until removed. name appears in the log when the callback fails.
		/// </summary>
		public static int AddTask(TaskCallback callback, int delay, bool bOnce, string name)
		{
			Task task = new Task();
			task.Callback = callback;
			task.Name = name;
			task.bOnce = bOnce;
			int id;
			lock (Tasks)
			{
				id = ++LastID;
				Tasks[id] = task;
				task.Timer = new Timer(Run, id, Timeout.Infinite, Timeout.Infinite);
			}
			int start = Math.Max(delay, 0);
			task.Timer.Change(start, bOnce ? Timeout.Infinite : Math.Max(delay, 1));
			return id;
		}

		/// <summary>
		/// Cancels the task if it has not run yet, or stops a repeating one.
		/// </summary>
		public static void RemoveTask(int id)
		{
			lock (Tasks)
			{
				Task task;
				if (Tasks.TryGetValue(id, out task))
				{
					task.Timer.Dispose();
					Tasks.Remove(id);
				}
			}
		}

		private static void Run(object state)
		{
			int id = (int) state;
			Task task;
			lock (Tasks)
			{
				if (!Tasks.TryGetValue(id, out task))
					return;
				if (task.bOnce)
				{
					task.Timer.Dispose();
					Tasks.Remove(id);
				}
			}
			try
			{
				task.Callback();
			}
			catch (Exception ex)
			{
				Logger.global.severe("TaskManager task " + task.Name + " failed: " + ex.Message);
			}
		}
	}
}
