/*
 * Controls every ParticleSystem under its object as one effect: play, stop, speed, colour and loop
 * apply to all of them. Update watches a non-looping effect until its systems die or an optional
 * lifetime runs out. It then either stops the effect or hands it to ParticleManager to unregister
 * and return the object. Awake collects the systems, initialises and plays at once, and
 * ParticleManager.Add initialises it again before registering it.
 */
using System.Collections.Generic;
using UnityEngine;
namespace TELRATO
{
	public class ParticleController : MonoBehaviour
	{
		public bool _bSelfDestory { get; set; }

		protected bool _isEnd;

		private float _fLifeTime;

		private float _fTime;

		private bool _bLooping;

		private List<ParticleSystem> _listParticleSystem = new List<ParticleSystem>();

		private void Awake()
		{
			// Includes inactive children; the list is filled only here, so systems added later are
			// not controlled.
			base.GetComponentsInChildren<ParticleSystem>(true, this._listParticleSystem);
			this.Init(false);
			this.Play();
		}

		public void Init(bool bSetLifeTime = false)
		{
			// Reset sets _bSelfDestory back to true, so a caller wanting a stop without removal
			// must clear it after Init.
			this.Reset();
			if (bSetLifeTime)
			{
				this.SetLifeTime();
			}
			else
			{
				this._fLifeTime = 0f;
			}
			int i = 0;
			int count = this._listParticleSystem.Count;
			while (i < count)
			{
				// The effect counts as looping if any system loops; the loop breaks on the first
				// looping one.
				this._bLooping = this._listParticleSystem[i].loop;
				if (this._bLooping)
				{
					break;
				}
				i++;
			}
		}

		public void SetLoop(bool bLoop)
		{
			this._bLooping = bLoop;
			int i = 0;
			int count = this._listParticleSystem.Count;
			while (i < count)
			{
				this._listParticleSystem[i].loop = bLoop;
				i++;
			}
		}

		public void SetLifeTime(float fLifeTime)
		{
			this._fLifeTime = fLifeTime;
		}

		private void SetLifeTime()
		{
			float num = 0f;
			int i = 0;
			int count = this._listParticleSystem.Count;
			while (i < count)
			{
				// Takes the largest startLifetime among the systems, e.g. 1.5 and 3 give 3
				// seconds.
				if (this._listParticleSystem[i].startLifetime > num)
				{
					num = this._listParticleSystem[i].startLifetime;
				}
				i++;
			}
			this._fLifeTime = num;
		}

		private void Update()
		{
			if (TSingleton<GameEnviroment>.instance.isPauseGame)
			{
				return;
			}
			if (this._isEnd)
			{
				return;
			}
			if (this._bLooping)
			{
				return;
			}
			// With an empty list flag stays true, so only a set lifetime can end the effect.
			bool flag = true;
			int i = 0;
			int count = this._listParticleSystem.Count;
			while (i < count)
			{
				// IsAlive(false) checks each system alone, since its children are already in the
				// list.
				flag = this._listParticleSystem[i].IsAlive(false);
				if (flag)
				{
					break;
				}
				i++;
			}
			bool flag2 = false;
			if (!flag)
			{
				flag2 = true;
			}
			// A lifetime of 0 disables the timer and leaves the end to the particles dying.
			if (this._fLifeTime > 0f && this._fTime < this._fLifeTime)
			{
				this._fTime += Time.deltaTime;
				if (this._fTime >= this._fLifeTime)
				{
					flag2 = true;
				}
			}
			if (flag2)
			{
				if (this._bSelfDestory)
				{
					this.End();
				}
				else
				{
					// Without self destruction _isEnd stays false, so Stop is called again on each
					// later frame.
					this.Stop();
				}
			}
		}

		protected void End()
		{
			this._isEnd = true;
			// RemoveParticle with true also calls Exit, which returns the game object to
			// ResourceManager.
			Singleton<ParticleManager>.instance.RemoveParticle(this, true);
		}

		public void Exit()
		{
			ResourceManager.ReturnObject(base.gameObject);
		}

		public void Reset()
		{
			this._fTime = 0f;
			this._isEnd = false;
			this._bLooping = false;
			this._bSelfDestory = true;
			int i = 0;
			int count = this._listParticleSystem.Count;
			while (i < count)
			{
				// Looping systems keep their particles; only non-looping ones are cleared before
				// the time rewinds to 0.
				if (!this._listParticleSystem[i].loop)
				{
					this._listParticleSystem[i].Clear(false);
				}
				this._listParticleSystem[i].time = 0f;
				i++;
			}
		}

		public void Play()
		{
			int i = 0;
			int count = this._listParticleSystem.Count;
			while (i < count)
			{
				this._listParticleSystem[i].Play(false);
				i++;
			}
		}

		public void Stop()
		{
			int i = 0;
			int count = this._listParticleSystem.Count;
			while (i < count)
			{
				this._listParticleSystem[i].Stop(false);
				i++;
			}
		}

		public void SetPlaybackSpeed(float Speed)
		{
			int i = 0;
			int count = this._listParticleSystem.Count;
			while (i < count)
			{
				this._listParticleSystem[i].playbackSpeed = Speed;
				i++;
			}
		}

		public void StartColor(Color color)
		{
			int i = this._listParticleSystem.Count;
			int j = 0;
			while (j < i)
			{
				this._listParticleSystem[j].startColor = color;
				j++;
			}
		}
	}
}
