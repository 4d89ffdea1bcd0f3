/*
 * Keeps a static registry of listener GameObjects, ignoring duplicates, and broadcasts events
 * through Unity's ExecuteEvents to each listener that has a handler for the requested interface.
 */
using System.Collections.Generic;
using UnityEngine;
using Messenger;
using System;
using UnityEngine.EventSystems;
using System.Linq;
namespace Messenger
{
		public class SystemMessenger : MonoBehaviour {
			private static IList<GameObject> Targets = new List<GameObject>();

		public static void AddListener(GameObject target)
		{
			if (!Targets.Contains(target))
			{
				Targets.Add(target);
			}
		}

		public static void RemoveListener(GameObject target)
		{
			Targets.Remove(target);
		}

		public static void Send<T>(BaseEventData Data, ExecuteEvents.EventFunction<T> functor) where T:ISystemMessageTarget
		{
			// Iterating a copy lets handlers add or remove listeners during a send.
			foreach (var target in Targets.ToList())
			{
				if (ExecuteEvents.CanHandleEvent<T>(target))
				{
					ExecuteEvents.Execute(target, Data, functor);
				}
			}
		}
		
	}
}
