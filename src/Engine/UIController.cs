/*
 * Keeps one current UIActivity and moves between activities through the transitions the current
 * one offers. The CurrentActivity setter ends the old activity, raises ActivityChanged and begins
 * the new one. RequestActivity raises ActivityChanging and hands Attempt a completion step that
 * later makes the target current, while ForceActivity switches at once. Signals and Update reach
 * only the current activity, and IsTransitioning is true between a successful Attempt and its
 * completion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Engine
{
	public class UIController
	{
		/// <summary>
		/// Handlers receive the incoming activity first and the outgoing one second.
		/// </summary>
		public delegate void ActivityChangedDelegate(UIActivity newActivity, UIActivity oldActivity);
		
		
		public event ActivityChangedDelegate ActivityChanging = null;
		public event ActivityChangedDelegate ActivityChanged = null;
		
		
		public UIActivity CurrentActivity
		{
			get
			{
				return m_currentActivity;
			}
			set
			{
				// Assigning the same activity again does nothing, so End and Begin are not called.
				if (m_currentActivity != value)
				{
					if (m_currentActivity != null)
					{
						m_currentActivity.End(value);
					}
					
					var lastActivity = m_currentActivity;
					
					m_currentActivity = value;
					
					// The handler sees the new value already in the field, but the new activity
					// has not yet had Begin.
					if (ActivityChanged != null)
					{
						ActivityChanged(m_currentActivity, lastActivity);
					}
					
					if (m_currentActivity != null)
					{
						m_currentActivity.Begin();
					}
				}
			}
		}


		UIActivity m_currentActivity = null;
		
		
		readonly Dictionary<string, UIActivity> m_activitiesByName = new Dictionary<string, UIActivity>();
		
		
		public bool IsTransitioning
		{
			get;
			private set;
		}


		public bool RequestActivity(string activityName)
		{
			return RequestActivity(activityName, null);
		}


		public bool ForceActivity(string activityName)
		{
			return ForceActivity(activityName, null);
		}
		
		
		public bool ForceActivity(string activityName, Action<UIController, UIActivity> onCompleteCallback)
		{
			IsTransitioning = false;
			
			List<UIActivityTransition> validTransitions;

			// Only the current activity's transitions are searched, and the first whose target
			// name matches exactly is used; with no current activity the call returns false.
			if (CurrentActivity != null && CurrentActivity.FindTransitions(transition => transition.TargetActivity.Name == activityName, out validTransitions))
			{
				var selectedTransition = validTransitions[0];
				
				// Asking for the activity that is already current only runs the callback and still
				// reports true.
				if (CurrentActivity != null && CurrentActivity.Name.Equals(activityName))
				{
					if (onCompleteCallback != null)
					{
						onCompleteCallback(this, selectedTransition.TargetActivity);
					}

					return true;
				}
				
				CurrentActivity.End(selectedTransition.TargetActivity);
				
				StartActivity(selectedTransition.TargetActivity);
				
				if (onCompleteCallback != null)
				{
					onCompleteCallback(this, selectedTransition.TargetActivity);
				}

				return true;
			}

			return false;
		}
		
		
		public bool RequestActivity(string activityName, Action<UIController, UIActivity> onCompleteCallback)
		{
			List<UIActivityTransition> validTransitions;
			UIActivityTransition selectedTransition;

			if (CurrentActivity != null && CurrentActivity.FindTransitions(transition => transition.TargetActivity.Name == activityName, out validTransitions))
			{
				selectedTransition = validTransitions[0];

				var nextActivity = selectedTransition.TargetActivity;
				
				if (CurrentActivity != null && CurrentActivity.Name.Equals(activityName))
				{
					if (onCompleteCallback != null)
					{
						onCompleteCallback(this, nextActivity);
					}

					return true;
				}

				if (ActivityChanging != null)
				{
					// ActivityChanging is raised before Attempt, so it fires even when Attempt
					// then returns false.
					ActivityChanging(nextActivity, CurrentActivity);
				}

				if (selectedTransition.Attempt(
					
					(action) =>
						
					{
						// When Attempt runs this completion step, the target becomes current and
						// then the caller's callback fires.
						StartActivity(nextActivity);
						
						if (onCompleteCallback != null)
						{
							onCompleteCallback(this, nextActivity);
						}
					}
				))
				{
					// These run only if Attempt accepted; the old activity stays current, with End
					// already called, until the completion step runs.
					nextActivity.OnTransitioningTo();
					IsTransitioning = true;

					CurrentActivity.End(nextActivity);

					return true;
				}
			}

			return false;
		}
		
		
		void StartActivity(UIActivity activity)
		{
			// Cleared before the setter runs, so ActivityChanged handlers already see
			// IsTransitioning as false.
			IsTransitioning = false;
			CurrentActivity = activity;
		}


		public void Signal(string signal)
		{
			OnUISignal(signal);
		}


		void OnUISignal(string message)
		{
			if (CurrentActivity != null)
			{
				CurrentActivity.SendSignal(message);
			}
		}


		protected void AddActivity(UIActivity activity)
		{
			// Names are stored lowercased, and adding a second activity with the same lowercased
			// name throws from Dictionary.Add.
			m_activitiesByName.Add(activity.Name.ToLower(), activity);
		}


		/// <summary>
		/// Not a MonoBehaviour, so its owner must call this each frame for the current activity to
		/// update.
		/// </summary>
		public void Update()
		{
			if (CurrentActivity != null)
			{
				CurrentActivity.Update();
			}
		}
	}
}
