/*
 * Runs delegates after a delay. Each scheduled entry counts its own time down by the dt the
 * timeline passes to Update, fires once and is then removed from the list. StopAction cancels
 * entries by ID before they fire.
 */
using System;
using System.Collections.Generic;
using Baccarat.Common;
using UnityEngine;

namespace Baccarat.Manager
{

	public class TimerManager : AbstractManager, IUpdatable
	{
		public enum ActionID
		{
			Any = 0,
		}
		
		public delegate void TimerActionDelegate();
		
		/// <summary>
		/// 指定した時間後に処理を実行してくれるスーパーお節介マネージャ　なお指定時間に少し遅れる模様
		/// </summary>
		private class ActionSet
		{
			private enum ActionMode
			{
				expired = 0,
				modeDelegate = 1,
			}
			
			public ActionID actionId { get; private set; }
			
			private ActionMode mode = ActionMode.modeDelegate;
			private float restTime;
			private TimerActionDelegate actionDelegate;
			
			public ActionSet(float time, ActionID actionId, TimerActionDelegate actionDelegate)
			{
				this.restTime = time;
				this.actionId = actionId;
				this.actionDelegate = actionDelegate;
			}

			public void Update(float dt)
			{
				if (mode == ActionMode.expired) {
					return;
				}
				
				restTime -= dt;
				// Fires on the first tick where the remaining time goes below zero, so it can run
				// up to a frame late. Example: 0.5 s with 0.2 s frames leaves 0.3, then 0.1, then
				// -0.1, firing at 0.6 s. A time of zero fires on the first tick with a positive
				// dt.
				if (restTime < 0.0f) {
					Activate();
				}
			}
			
			public void Activate()
			{
				try {
					switch (mode) {
					case ActionMode.modeDelegate:
						if (actionDelegate != null) {
							actionDelegate();
						}
						break;
					}
				} catch (Exception e) {
					Debug.LogError("TimerManager.ActionSet.Activate() Exception throwed.");
					Debug.LogError("Type = " + e.GetType());
					Debug.LogError("Stack = " + e.StackTrace);
				}
				// Reached even after an exception, so an entry never runs twice.
				mode = ActionMode.expired;
			}
			
			public bool IsExpired()
			{
				return mode == ActionMode.expired;
			}
		}
		
		private LinkedList<ActionSet> actionList;

		
		public TimerManager(MasterManager masterManager)
			: base(masterManager) {
			actionList = new LinkedList<ActionSet>();
		}

		public void Update(float dt)
		{
			if (actionList != null) {
				LinkedListNode<ActionSet> node = actionList.First;
				while (node != null) {
					// Next is saved first because removing the current node clears its links.
					LinkedListNode<ActionSet> next = node.Next;
					node.Value.Update(dt);
					if (node.Value.IsExpired()) {
						actionList.Remove(node);
					}
					node = next;
				}
			}
		}
		
		public void AddDelegateEvent(float time, ActionID actionId, TimerActionDelegate actionDelegate) {
			actionList.AddLast(new ActionSet(time, actionId, actionDelegate));
		}
		
		public void StopAction(ActionID actionId) {
			LinkedListNode<ActionSet> node = actionList.First;
			while (node != null) {
				LinkedListNode<ActionSet> next = node.Next;
				// Any matches every entry, so StopAction(Any) clears all pending actions. Entries
				// sharing an ID are all removed.
				if (actionId == ActionID.Any || node.Value.actionId == actionId) {
					actionList.Remove(node);
				}
				node = next;
			}
		}
	}
}
