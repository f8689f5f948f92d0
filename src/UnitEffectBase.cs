/*
 * Timed unit effects and a MonoBehaviour that runs them. AddEffect activates an effect and lists
 * it. Each frame, Update deactivates and drops completed effects and updates the rest.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TELRATO
{
	// 이펙트 데이터
	public class UnitEffectBase
	{
		protected bool _isActivated;
		protected bool _isComplete;

		public virtual void Activate()
		{
			_isActivated = true;
		}
		
		public virtual void Deactivate()
		{
			_isActivated = true;
		}

		public virtual void Update()
		{
		}

		public virtual bool IsComplete()
		{
			return _isComplete;
		}
	}
	
	public class UnitEffectSmoke : UnitEffectBase
	{
		StopWatchTimer _timer = new StopWatchTimer();
		public float Duration;
		
		public override void Activate ()
		{
			_timer.Start(Duration);
			base.Activate ();
		}
		
		public override void Deactivate ()
		{
			_timer.Stop();
			base.Deactivate ();
		}
		
		public override void Update()
		{
		}
		
		public override bool	IsComplete()
		{
			// Complete only once Activate has started the timer and Duration has passed; before
			// Activate it reports incomplete.
			if(_timer.IsStarted() && _timer.IsTimedOut())
			{
				return true;
			}
			return false;
		}
	}

	public class UnitEffector : MonoBehaviour
	{
		readonly List<UnitEffectBase> _effectList = new List<UnitEffectBase>();
		
		void Start ()
		{
		}

		void Update ()
		{
			// Iterates a copy so finished effects can be removed from the list during the loop.
			foreach(UnitEffectBase effect in _effectList.ToList())
			{
				if(effect.IsComplete ())
				{
					effect.Deactivate();
					_effectList.Remove(effect);
				}
				else
				{
					effect.Update ();
				}
			}			
		}
		
		public void AddEffect(UnitEffectBase effect)
		{
			if(effect == null)
			{
				return;
			}
			effect.Activate();
			_effectList.Add(effect);
		}
		
		public void RemoveEffect(UnitEffectBase effect)
		{
			if(effect == null)
			{
				return;
			}
			effect.Deactivate();
			_effectList.Remove(effect);
		}
	}
}
