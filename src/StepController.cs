/*
 * Runs a queue of steps in order. Each step has an optional enter action, an optional update
 * action and its own counters. The front step's UpdateAction runs on every Update until that step
 * reports complete. The step is then dropped, the completed count rises, and the next step's
 * EnterAction fires. The owner must call StartStep once to enter the first step.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace TELRATO
{
	public class Step
	{
		public int _CompleteStep;
		public int _CurrentStep;

		public Action EnterAction;
		public Action UpdateAction;

		public float _Progress
		{
			get
			{
				// A step with no work counts as fully done, which also avoids dividing by zero.
				if(_CompleteStep == 0)
				{
					return 1;
				}
				return ((float)_CurrentStep / (float)_CompleteStep);
			}
		}

		public bool _IsComplete
		{
			get
			{
				return _CurrentStep >= _CompleteStep;
			}
		}
	}

    public class StepController
	{
        public int _CompleteStep { get; protected set; }
        public int _CurrentStep { get; protected set; }

		private List<Step> _stepList = new List<Step>();

		public bool _IsLastStep
		{
			get
			{
				// True with exactly one step left; an empty list gives false.
				return _stepList == null ? true : _stepList.Count == 1;
			}
		}

		public float _StepProgress
		{
			get
			{
				if(_CompleteStep == 0)
				{
					return 1;
				}

				if(_stepList.Count > 0)
				{
					// Whole finished steps plus the front step's fraction. Example: 4 steps added,
					// 1 finished, the front step half done gives (1 + 0.5) / 4 = 0.375.
					return (float)(_CurrentStep + _stepList[0]._Progress) / (float)(_CompleteStep);
				}

				return ((float)_CurrentStep / (float)_CompleteStep);
			}
		}

		public bool _IsComplete
		{
			get
			{
				return _stepList.Count < 1;
			}
		}

		public void Update()
		{
			if(_stepList.Count > 0)
			{
				// On the first Update where one step is left, a full collection runs and that
				// frame's step update is skipped. This happens once per controller.
				if(IsGCCollect())
				{
					return;
				}

				if(_stepList[0].UpdateAction != null)
				{
					_stepList[0].UpdateAction();
				}
				
				if(_stepList[0]._IsComplete )
				{
					NextStep();
				}
			}
		}

		private bool _isFirstGCSuccessed = false;
		private bool _isLastGCSuccessed = false;
		private bool IsGCCollect()
		{
			if(_IsLastStep && !_isLastGCSuccessed)
			{
				GC.Collect();
				GC.WaitForPendingFinalizers();
				_isLastGCSuccessed = true;

				return true;
			}


			return false;
		}
		
		private void NextStep()
		{
			if(_stepList.Count > 0 )
			{
				_CurrentStep++;

				// The front step is removed before StartStep, so StartStep enters the next step.
				_stepList.RemoveAt(0);
				StartStep();
			}
		}

		public void StartStep()
		{
			if(_stepList.Count > 0 && _stepList[0].EnterAction != null)
			{
				_stepList[0].EnterAction();
			}
		}

        public void AddStep(Step step)
		{
			// Each added step raises the total used by _StepProgress. Steps must be added before
			// progress is read.
			_CompleteStep++;
			_stepList.Add(step);
		}
    }
}
