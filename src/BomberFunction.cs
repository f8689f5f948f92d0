/*
 * Implements an aim-and-hold bombardment skill. While input type 100 is held, a beam mesh is
 * stretched from a weapon socket toward where the camera's forward ray from the player hits
 * Terrain or Water, and a projector marks the hit point; holding longer than the table's
 * InputTimeRequirement arms _invoke. Input type 101 or 102 then requests the invoke through the
 * condition and plays the end sound. The constructor loads the beam and projector prefabs under a
 * bomber object on the player. InputProcess lazily resolves the camera and root socket that
 * FunctionUpdate also needs, so FunctionUpdate does nothing before the first InputProcess call.
 */
using UnityEngine;

namespace TELRATO
{
	public class BomberFunction : ActiveSkillCondition.InvokeFunction
	{
		protected enum ESoundState
		{
			None = -1,
			Start,
			Loop,
			End,
		}

		private bool _pressed = false;
		private float _elapsedTime = 0.0f;

		private MeshRenderer _meshRenderer;
		private Mesh _mesh;
		private GameObject _startObj;

		private Projector _proj;
		private Animator _projAnimator;
		
		/// <summary>
		/// Bit mask for Physics.Raycast built from the Terrain and Water layer numbers; if those
		/// were layers 4 and 8 it would hold (1&lt;&lt;4)|(1&lt;&lt;8) = 272.
		/// </summary>
		private int _layer = 0;

		private SkillEffectBombardmentData _tableData = null;
		private GameObject _bomberObject = null;

		private Transform _rootTransform = null;
		private Camera _camera;

		private bool _isBeamLoaded = false;
		private bool _isProjLoaded = false;

		private bool _isInit = false;

		/// <summary>
		/// Seconds left in the current sound state; UpdateState counts it down and moves Start to
		/// Loop and End to None when it reaches zero.
		/// </summary>
		private float _stateTime = 0.0f;
		private ESoundState _soundState = ESoundState.None;
		private SoundSource _curSound = null;
		private SoundSource _startSound = null;
		private SoundSource _loopSound = null;
		private SoundSource _endSound = null;

		public BomberFunction(ActiveSkillCondition condition, int tableIndex, params System.Object[] args) : 
			base(condition, tableIndex, args) 
		{
			_bBomber = true;

			_layer |= 1 << LayerMask.NameToLayer("Terrain");
			_layer |= 1 << LayerMask.NameToLayer("Water");

			_Updater = FunctionUpdate;

			_tableData = 
				TableManager.instance.skillEffectBombardmentTable.FindData(tableIndex);

			_startObj = GameManager.instance.GetCurPlayer().gameObject;

			_bomberObject = 
				ResourceManager.instance.LoadResource<GameObject>("object_BomberData");

			if (_bomberObject != null)
			{
				_bomberObject.transform.parent = _startObj.transform;
				_bomberObject.transform.localPosition = Vector3.zero;
				_bomberObject.transform.localRotation = Quaternion.identity;
				_bomberObject.transform.localScale = Vector3.one;

				GameObject beamObject = 
					ResourceManager.instance.LoadResource<GameObject>("fx_Dummy_LaserPointer_Beam");

				if (beamObject != null)
				{
					_meshRenderer =
						beamObject.GetComponentInChildren<MeshRenderer>();
					_meshRenderer.enabled = false;

					_mesh = _meshRenderer.GetComponent<MeshFilter>().mesh;

					beamObject.transform.SetParent(_bomberObject.transform);
					beamObject.transform.localPosition = Vector3.zero;

					_isBeamLoaded = true;

					// All three sounds are fetched once and stopped right away so that
					// ChangeSoundState can replay them later.
					_startSound = SoundManager.instance.GetSound(
						"sound_weapon_laser_shot", EAudioGroup.PlayerWeaponFire, false, false, false);
					if (_startSound != null)
						_startSound.Stop();
					_loopSound = SoundManager.instance.GetSound(
						"sound_weapon_laser_loop", EAudioGroup.PlayerWeaponFire, true, false, false);
					if (_loopSound != null)
						_loopSound.Stop();
					_endSound = SoundManager.instance.GetSound(
						"sound_weapon_laser_end", EAudioGroup.PlayerWeaponFire, false, false, false);
					if (_endSound != null)
						_endSound.Stop();
				}

				GameObject projObject = 
					ResourceManager.instance.LoadResource<GameObject>("fx_BombProjector");

				if (projObject != null)
				{
					_proj = projObject.GetComponent<Projector>();
					_projAnimator = projObject.GetComponent<Animator>();

					_proj.enabled = false;
					_projAnimator.enabled = false;

					projObject.transform.SetParent(_bomberObject.transform);
					projObject.transform.localPosition = Vector3.zero;

					_isProjLoaded = true;
				}
			}
		}

		/// <summary>
		/// True while any object the aim needs is missing; _camera and _rootTransform are only set
		/// by Init, so this stays true until Init has run.
		/// </summary>
		protected bool IsNull()
		{
			if (_startObj == null ||
				_mesh == null ||
				_meshRenderer == null ||
				_proj == null ||
				_projAnimator == null ||
				_camera == null ||
				_rootTransform == null)
			{
				return true;
			}

			return false;
		}

		protected void Init()
		{
			SetRootTransform();
			SetCamera();

			_isInit = true;
		}

		/// <summary>
		/// Picks the first Bullet or AutoBullet weapon, using its second socket when it has more
		/// than one and its first otherwise; the player's own transform is the fallback.
		/// </summary>
		protected void SetRootTransform()
		{
			if (_startObj == null)
				return;
			
			WeaponManager weaponManager =
				_startObj.GetComponent<WeaponManager>();

			for (int i = 0, iMax = weaponManager._listWeapon.Count; i < iMax; i++)
			{
				if (weaponManager._listWeapon[i].weaponbasedata._eWeaponType == EWeaponType.Bullet ||
					weaponManager._listWeapon[i].weaponbasedata._eWeaponType == EWeaponType.AutoBullet)
				{
					if (weaponManager._listWeapon[i]._listSocket.Count > 1)
						_rootTransform = weaponManager._listWeapon[i]._listSocket[1].Socket;
					else
						_rootTransform = weaponManager._listWeapon[i]._listSocket[0].Socket;
					break;
				}
			}

			if (_rootTransform == null)
				_rootTransform = _startObj.transform;
		}

		protected void SetCamera()
		{
			if(CameraManager._Instance != null) _camera = CameraManager._Instance._Camera;
			if(_camera == null) _camera = Camera.main;
		}

		protected void SetProjector(bool on)
		{
			// Changes state only on a transition, so the marking animation restarts once per
			// enable rather than every frame.
			if (_proj.enabled != on)
			{
				_proj.enabled = on;
				_projAnimator.enabled = on;
				if (on == true)
					_projAnimator.Play("BombProjector_marking_01");
			}
		}

		protected void SetAim(bool on)
		{
			SetProjector(on);

			if (_meshRenderer.enabled != on)
			{
				_meshRenderer.enabled = on;
			}
		}

		public override void InputProcess(int type)
		{
			if (_isBeamLoaded == false ||
				_isProjLoaded == false)
			{
				return;
			}

			if (_isInit == false)
			{
				Init();
			}

			if (IsNull())
				return;

			if (_condition != null &&
				_condition.IsUseable() == false)
			{
				SetAim(false);
				ChangeSoundState(ESoundState.None);
				return;
			}
			
			// On Daydream_v2, type 101 is ignored, so only type 102 ends the aim there.
			if(InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
			{
				if(type == 101) return;
			}

			switch (type)
			{
			case 100:
				if (_pressed == false)
				{
					_pressed = true;
					SetAim(_pressed);
				}
				break;
			case 101:
			case 102:
				// An armed invoke requests execution and switches to the End sound; since the
				// state is then End, the switch below leaves that sound playing.
				if (_invoke)
				{
					_invoke = false;
					if (_condition != null)
						_condition.RequestInvoke();
					ChangeSoundState(ESoundState.End);
				}

				// A release before arming cuts the Start or Loop sound without playing an End
				// sound.
				switch (_soundState)
				{
				case ESoundState.Start:
				case ESoundState.Loop:
					ChangeSoundState(ESoundState.None);
					break;
				}

				if (_pressed)
				{
					_pressed = false;
					SetAim(_pressed);
				}
				break;
			}
		}

		/// <summary>
		/// True from the first type 100 until type 101, 102 or Cancel.
		/// </summary>
		public bool IsReady()
		{
			return _pressed;
		}

		public void FunctionUpdate()
		{
			if (_isBeamLoaded == false ||
				_isProjLoaded == false)
			{
				return;
			}

			if (IsNull())
				return;

			UpdateState();

			// The hold timer only advances while input is held, the condition is usable and the
			// ray hits; any miss resets it to zero. With InputTimeRequirement 1.0 and 0.02 s
			// frames, _invoke is set on the 51st consecutive hitting frame.
			if (_pressed &&
				_condition.IsUseable())
			{
				RaycastHit hit;
				Vector3 direction = _camera.transform.forward;
				Ray ray = new Ray(_startObj.transform.position, direction);
				float dist = 1000.0f;

				if (Physics.Raycast(ray, out hit, dist, _layer))
				{
					SetProjector(true);
					_proj.transform.position = new Vector3(hit.point.x, hit.point.y + 10.0f, hit.point.z);

					SetLaser(hit.point);

					_elapsedTime += Time.deltaTime;

					switch (_soundState)
					{
					case ESoundState.None:
					case ESoundState.End:
						ChangeSoundState(ESoundState.Start);
						break;
					}

					if (_elapsedTime > _tableData.InputTimeRequirement)
					{
						_invoke = true;
					}
				}
				else
				{
					// On a miss the beam still points along the camera's forward direction, drawn
					// to the full 1000-unit ray length.
					SetLaser(_startObj.transform.position + direction * dist);
					SetProjector(false);
					_elapsedTime = 0.0f;

					ChangeSoundState(ESoundState.None);
				}
			}
			else
			{
				_elapsedTime = 0.0f;
			}
		}

		/// <summary>
		/// Clears the aim, the hold timer and the held state and silences sound, but leaves _invoke
		/// as it was.
		/// </summary>
		public override void Cancel()
		{
			SetAim(false);

			_elapsedTime = 0.0f;

			_pressed = false;

			ChangeSoundState(ESoundState.None);
		}

		/// <summary>
		/// Stops whatever is playing, then selects the next sound and its duration. Start runs 0.5
		/// s before UpdateState switches to Loop, End runs 1.166 s before returning to None, and
		/// Loop and None have no timer. Requests for the current state are ignored, so a playing
		/// sound is not restarted.
		/// </summary>
		protected void ChangeSoundState(ESoundState nextState)
		{
			if (_soundState == nextState)
				return;

			if (_curSound != null)
				_curSound.Stop();

			switch (nextState)
			{
			case ESoundState.None:
				_stateTime = 0.0f;
				_curSound = null;
				break;
			case ESoundState.Start:
				_stateTime = 0.5f;
				_curSound = _startSound;
				break;
			case ESoundState.Loop:
				_stateTime = 0.0f;
				_curSound = _loopSound;
				_loopSound.volume = 0.3f;
				_loopSound.pitch = 0.4f;
				break;
			case ESoundState.End:
				_stateTime = 1.166f;
				_curSound = _endSound;
				_endSound.volume = 0.5f;
				break;
			}

			_soundState = nextState;

			if (_curSound != null)
				_curSound.Play();
		}

		/// <summary>
		/// Runs at the start of each FunctionUpdate; a timer already at or below zero is not
		/// decremented further.
		/// </summary>
		protected void UpdateState()
		{
			if (_stateTime > 0.0f)
			{
				_stateTime -= Time.deltaTime;
			}

			switch (_soundState)
			{
			case ESoundState.Start:
				if (_stateTime <= 0.0f)
				{
					ChangeSoundState(ESoundState.Loop);
				}
				break;
			case ESoundState.End:
				if (_stateTime <= 0.0f)
				{
					ChangeSoundState(ESoundState.None);
				}
				break;
			}
		}

		/// <summary>
		/// Moves the beam's origin to the root socket and turns it so that its local z points at
		/// the target. It then sets the z of vertices 0, 2, 4 and 6 to the distance, which puts
		/// those vertices at the target. Mesh.vertices returns a copy, hence the
		/// read-modify-assign, and the bounds are recalculated so the stretched beam is not culled.
		/// </summary>
		protected void SetLaser(Vector3 targetPoint)
		{
			_meshRenderer.transform.position = _rootTransform.position;

			_meshRenderer.transform.LookAt(targetPoint);
			
			Vector3[] vertices = _mesh.vertices;
			float dist = Vector3.Distance(_rootTransform.position, targetPoint);
			vertices[0] = new Vector3(_mesh.vertices[0].x, _mesh.vertices[0].y, dist);
			vertices[2] = new Vector3(_mesh.vertices[2].x, _mesh.vertices[2].y, dist);
			vertices[4] = new Vector3(_mesh.vertices[4].x, _mesh.vertices[4].y, dist);
			vertices[6] = new Vector3(_mesh.vertices[6].x, _mesh.vertices[6].y, dist);
			_mesh.vertices = vertices;

			_mesh.RecalculateBounds();
		}
	}
}
