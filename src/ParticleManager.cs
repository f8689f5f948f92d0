/*
 * Keeps a list of registered ParticleControllers so effects can be stopped, slowed or released
 * together. Update mirrors the game's pause flag into playback speed. ParticleController.End calls
 * RemoveParticle to unregister itself and return its object.
 */
using System.Collections.Generic;
using UnityEngine;
namespace TELRATO
{
	public class ParticleManager : Singleton<ParticleManager>
	{
		private List<ParticleController> _listParticleController = new List<ParticleController>();

		private bool _isPause;

		private void Awake()
		{
			this._isPause = false;
		}

		public void Initialize()
		{
		}

		/// <summary>
		/// Initialises, optionally plays and registers the controller on target; returns null when
		/// target or its controller is missing.
		/// </summary>
		public ParticleController Add(GameObject target, bool bAdd = false, bool bSetLifeTime = false, bool bPlay = true)
		{
			ParticleController particleController = null;
			if (target != null)
			{
				particleController = target.GetComponent<ParticleController>();
				if (particleController != null)
				{
					particleController.Init(bSetLifeTime);
					if (bPlay)
					{
						particleController.Play();
					}
					this.Add(particleController);
				}
			}
			return particleController;
		}

		public void Add(ParticleController particleController)
		{
			if (particleController != null)
			{
				// The list accepts duplicates, so registering one controller twice makes it appear
				// twice.
				this._listParticleController.Add(particleController);
			}
		}

		public void Stop(ParticleController target = null)
		{
			if (target != null)
			{
				target.Stop();
				return;
			}
			int i = 0;
			int count = this._listParticleController.Count;
			while (i < count)
			{
				if (this._listParticleController[i] != null)
				{
					this._listParticleController[i].Stop();
				}
				i++;
			}
		}

		public void RemoveParticle(ParticleController pController, bool bExit = true)
		{
			if (pController != null)
			{
				this._listParticleController.Remove(pController);
				if (bExit)
				{
					pController.Exit();
				}
			}
		}

		private void Update()
		{
			// Acts only when the pause flag changes, setting speed 0 on pause and 1 on resume, so
			// a speed set elsewhere through SetPlaybackSpeed is overwritten at the next change.
			if (this._isPause != TSingleton<GameEnviroment>.instance.isPauseGame)
			{
				this._isPause = TSingleton<GameEnviroment>.instance.isPauseGame;
				if (this._isPause)
				{
					this.SetPlaybackSpeed(0f, null);
				}
				else
				{
					this.SetPlaybackSpeed(1f, null);
				}
			}
		}

		public void SetPlaybackSpeed(float speed, ParticleController target = null)
		{
			if (target != null)
			{
				target.SetPlaybackSpeed(speed);
				return;
			}
			int i = 0;
			int count = this._listParticleController.Count;
			while (i < count)
			{
				if (this._listParticleController[i] != null)
				{
					this._listParticleController[i].SetPlaybackSpeed(speed);
				}
				i++;
			}
		}

		public override void Release()
		{
			// Walks backwards and exits every controller, returning its object; afterwards the
			// list is null, so no other method here may be called.
			for (int i = this._listParticleController.Count - 1; i >= 0; i--)
			{
				if (this._listParticleController[i] != null)
				{
					this._listParticleController[i].Exit();
				}
			}
			this._listParticleController.Clear();
			this._listParticleController = null;
			base.Release();
		}
	}
}
