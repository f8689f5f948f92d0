/*
 * Drives one flare decoy through the Delay, Active, Disappear and Death states from Unity's
 * Update. Init stores the motion and radius settings, starts the particle systems, registers the
 * flare with FlareManager under the parent's team and reparents it under that manager. AddFollower
 * retargets incoming projectiles within the search radius to the flare, and UpdateGuide ends each
 * pursuit after 1.5 s or inside the explosion radius, spawning an explosion effect. When its life
 * ends the flare releases any remaining followers, and once the smoke finishes the object is
 * handed back through ResourceManager.ReturnObject.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
	public class Flare : MonoBehaviour
	{
		public enum EState
		{
			None = 0,
			Delay,
			Active,
			Disappear,
			Death,
		}

		protected class Follower
		{
			public float _FollowTime;
			public Projectile _Follower;

			public Follower() {}
		}

		protected const float _gGuideTime = 1.5f;

		protected Unit _parent;
		protected float _activeTime;
		protected float _velocity;
		protected float _decreaseVelocity;
		protected float _guideTime;
		protected float _addGuideDegreeVelocity;
		protected float _totalTime;

		protected Transform _transform;
		protected bool _isInit = false;
		/// <summary>
		/// Counts down the fire delay during Delay, then is reset and counts up the flare's age
		/// through Active and Disappear.
		/// </summary>
		protected float _time = 0.0f;
		protected float _curDecreaseVelocity = 0.0f;
		protected Vector3 _moveDir = Vector3.zero;
		protected float _searchRadius = 0;
		protected float _explosionRadius = 0;

		protected List<Follower> _listFollower = new List<Follower>();

		protected EState _state = EState.None;
		protected ParticleSystem _disturb;
		protected ParticleSystem _smoke;
		protected string _exlposionEffectPath = string.Empty;

		protected Vector3 _localPos = Vector3.zero;
		protected Vector3 _localDir = Vector3.zero;

		public EState _State
		{
			get
			{
				return _state;
			}
		}

		public void Init(Unit parent, Vector3 moveDir, float lifeTime, 
			float velocity, float decreaseVelocity, float addGuideDegreeVelocity,
			float searchRadius, float explosionRadius, string exlposionEffectPath,
			Vector3 pos, float fireDelay)
		{
			if (_isInit)
				return;
			_time = fireDelay;
			_parent = parent;
			_moveDir = moveDir;
			_activeTime = lifeTime;
			_velocity = velocity;
			_decreaseVelocity = decreaseVelocity;
			_guideTime = _gGuideTime;
			_addGuideDegreeVelocity = addGuideDegreeVelocity;
			_searchRadius = searchRadius;
			_explosionRadius = explosionRadius;
			_exlposionEffectPath = exlposionEffectPath;

			_transform = transform;
			_transform.position = pos;
			
			// Looping particle systems become _disturb and non-looping ones _smoke; when there are
			// several of a kind, the last one wins. _totalTime, the smoke's lifetime plus its
			// duration, bounds the Disappear phase.
			ParticleSystem[] particles = _transform.GetComponentsInChildren<ParticleSystem>(true);
			for (int i = 0, iMax = particles.Length; i < iMax; i++)
			{
				if (particles[i].loop)
				{
					_disturb = particles[i];
				}
				else
				{
					_smoke = particles[i];
				}
				particles[i].Play();
			}

			_totalTime = _smoke.startLifetime + _smoke.duration;

			// The spawn offset and direction are kept in the parent's local space so the flare can
			// ride along with the parent during Delay even though it is reparented away from it.
			_localPos = _parent.transform.InverseTransformPoint(transform.position);
			_localDir = _parent.transform.InverseTransformDirection(_moveDir);
			transform.SetParent(Singleton<FlareManager>.instance.transform);
			Singleton<FlareManager>.instance.Add(_parent.teamEnum, this);

			Singleton<SoundManager>.instance.Play(
				"sound_weapon_flare_fire", EAudioGroup.PlayerWeaponFire, false, true, transform.position);

			_state = EState.Delay;
			_isInit = true;
		}

		protected void AddFollower(Projectile follower)
		{
			if (follower == null)
				return;

			if (follower._Guide != null)
			{
				follower._Guide._bCheckCollisionPlayer = false;
				follower._Guide._State = Projectile.Guide.State.FakeGuide;
				follower._Guide._addGuideDegreeVelocity = _addGuideDegreeVelocity;
			}

			Follower temp = new Follower();
			temp._FollowTime = _guideTime;
			temp._Follower = follower;

			SetFollowerTarget(follower, transform);
			
			_listFollower.Add(temp);
		}

		/// <summary>
		/// Captured projectiles are removed from the caller's list, so later calls with the same
		/// list do not see them again. The index and count step back after each removal so the
		/// shifted element is not skipped.
		/// </summary>
		public void AddFollower(List<Projectile> listProjectile)
		{
			int count = listProjectile.Count;
			for (int i = 0; i < count; i++)
			{
				if (Vector3.Distance(listProjectile[i].transform.position, transform.position) < _searchRadius)
				{
					if (listProjectile[i]._Guide != null)
					{
						listProjectile[i]._Guide._State = Projectile.Guide.State.None;
					}
					AddFollower(listProjectile[i]);
					listProjectile.RemoveAt(i);
					i--;
					count--;
				}
			}
		}

		protected void ReturnObject()
		{
			_isInit = false;
			_state = EState.None;
			_disturb = null;
			_smoke = null;
			ResourceManager.ReturnObject(gameObject);
			Singleton<FlareManager>.instance.Remove(_parent.teamEnum, this);
		}

		void Update()
		{
			if (_isInit == false)
				return;

			switch (_state)
			{
			// The flare holds its parent-relative position until the delay ends; its direction is
			// then converted to world space using the parent's current rotation.
			case EState.Delay:
				if (_time > 0.0f)
				{
					_time -= Time.deltaTime;

					transform.position = _parent.transform.TransformPoint(_localPos);
				}
				if (_time <= 0.0f)
				{
					_moveDir = _parent.transform.TransformDirection(_localDir);
					_time = 0.0f;
					_state = EState.Active;
				}
				break;
			case EState.Active:
				_time += Time.deltaTime;

				UpdateMove();

				if (CheckLife())
				{
					UpdateGuide();
				}
				else
				{
					// Life ends when the parent is gone or dead, or when the age reaches
					// _activeTime. Followers are then untargeted, and their guides are reset to
					// None with no extra turn speed.
					_disturb.Stop();

					for (int i = 0, iMax = _listFollower.Count; i < iMax; i++)
					{
						if (_listFollower[i] != null &&
							_listFollower[i]._Follower != null)
						{
							SetFollowerTarget(_listFollower[i]._Follower, null);
							if (_listFollower[i]._Follower._Guide != null)
							{
								_listFollower[i]._Follower._Guide._State = Projectile.Guide.State.None;
								_listFollower[i]._Follower._Guide._addGuideDegreeVelocity = 0.0f;
							}
						}
					}

					_listFollower.Clear();
					
					_state = EState.Disappear;
				}
				break;
			case EState.Disappear:
				_time += Time.deltaTime;

				UpdateMove();

				// _time is not reset on entering Disappear, so the total age is compared against
				// _totalTime. With _activeTime 3 and _totalTime 5, the flare drifts for 2 more
				// seconds.
				if (_time >= _totalTime)
				{
					_state = EState.Death;
				}
				break;
			case EState.Death:
				ReturnObject();
				break;
			}
		}

		/// <summary>
		/// Each follower's timer starts at 1.5 s. When the timer expires or the projectile comes
		/// within _explosionRadius, the projectile is set to Finish and an explosion effect is
		/// spawned at its position; null entries are dropped silently.
		/// </summary>
		private void UpdateGuide()
		{
			for (int i = 0, iMax = _listFollower.Count; i < iMax; i++)
			{
				bool removeIt = false;
				if (_listFollower[i] != null &&
					_listFollower[i]._Follower != null)
				{
					_listFollower[i]._FollowTime -= Time.deltaTime;
					if (_listFollower[i]._FollowTime <= 0.0f ||
						Vector3.Distance(transform.position, _listFollower[i]._Follower.transform.position) < _explosionRadius)
					{
						SetFollowerTarget(_listFollower[i]._Follower, null);
						if (_listFollower[i]._Follower._Guide != null)
						{
							_listFollower[i]._Follower._Guide._State = Projectile.Guide.State.Finish;
							GameObject obj = ResourceManager.instance.LoadResource<GameObject>(_exlposionEffectPath, true, true);
							if (obj != null)
							{
								obj.transform.position = _listFollower[i]._Follower.transform.position;
								ParticleManager.instance.Add(obj, true, true, true);
							}
						}
						removeIt = true;
					}
				}
				else
				{
					removeIt = true;
				}

				if (removeIt)
				{
					_listFollower.RemoveAt(i);
					i--;
					iMax--;
				}
			}
		}

		/// <summary>
		/// Forward speed is constant while the downward term grows with age. With velocity 20,
		/// _decreaseVelocity 4 and an age of 0.5 s, a 0.02 s frame moves the flare 0.4 forward and
		/// 0.04 along its down axis.
		/// </summary>
		private void UpdateMove()
		{
			_transform.position +=
				(_moveDir * _velocity * Time.deltaTime) +
				(-_transform.up * _decreaseVelocity * _time * Time.deltaTime);
		}

		private bool CheckLife()
		{
			if (_parent == null ||
				_parent.death ||
				_time >= _activeTime)
			{
				return false;
			}

			return true;
		}

		private void SetFollowerTarget(Projectile follower, Transform target)
		{
			if (follower != null)
			{
				follower.SetTarget(target);
			}
		}
	}
}
