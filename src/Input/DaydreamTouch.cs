/*
 * Tracks one touch on the Daydream touchpad from GvrController state polled each frame. Update
 * starts tracking when a touch begins and clears everything on release. Otherwise it refreshes the
 * offset from the start point, the per-frame delta and the elapsed time. Update must run once per
 * frame before the three properties are read. GetCurrentArea is independent of tracking and sorts
 * the current touch position into one of four sectors.
 */
using UnityEngine;
using TELRATO.Input.Device;

namespace TELRATO.Input
{
	public class DaydreamTouch {
		private float _fElapsedTouchtime = 0f;
		private bool _isTrackingTouch = false;
		private Vector2 _vPrevTouchPos = Vector2.zero;
		private Vector2 _vInitTouchPos = Vector2.zero;
		private Vector2 _vAccumulatedDelta = Vector2.zero;
		private Vector2 _vCurTouchDelta = Vector2.zero;

		public DaydreamGesture currentGesture = DaydreamGesture.Swipe_Ready;

		private const float STAND_ANGLE = 45f;

		public DaydreamTouch () {
		}

		public void Update() {
			// Start runs before the release check, so on a touch's first frame the update block
			// also runs and adds that frame's Time.deltaTime with zero deltas.
			if (GvrController.IsTouching && !_isTrackingTouch) {
				StartTouchTracking();
			}

			if (GvrController.TouchUp) {
				StopTouchTracking();
			}

			// Update the touch information if something changed.
			if (_isTrackingTouch && GvrController.IsTouching) {
				UpdateTouchTracking();
			}
		}

		private void StartTouchTracking() {
			_isTrackingTouch = true;
			_vInitTouchPos = GvrController.TouchPos;
			_vPrevTouchPos = _vInitTouchPos;
			_vCurTouchDelta = Vector2.zero;
			_fElapsedTouchtime = 0f;
		}

		private void UpdateTouchTracking() {
			if (!_isTrackingTouch){
				return;
			}

			_vAccumulatedDelta = GvrController.TouchPos - _vInitTouchPos;
			_vCurTouchDelta = GvrController.TouchPos - _vPrevTouchPos;

			_vPrevTouchPos = GvrController.TouchPos;
			_fElapsedTouchtime += Time.deltaTime;
		}

		private void StopTouchTracking() {
			_isTrackingTouch = false;

			if (currentGesture != DaydreamGesture.Swipe_Ready) {
				currentGesture = DaydreamGesture.Swipe_Ready;
			}

			_fElapsedTouchtime = 0f;
			_vInitTouchPos = Vector2.zero;
			_vPrevTouchPos = Vector2.zero;
			_vCurTouchDelta = Vector2.zero;
			_vAccumulatedDelta = Vector2.zero;
		}

		public Vector2 AccumulatedDelta {
			get {
				return _vAccumulatedDelta;
			}
		}

		public Vector2 CurrentDelta {
			get {
				return _vCurTouchDelta;
			}
		}

		public float TouchElapsedTime {
			get {
				return _fElapsedTouchtime;
			}
		}

		public DaydreamTouchArea GetCurrentArea() {
			Vector3 vCheckVector = GvrController.TouchPos;
			Vector3 vUp = Vector3.up;
			float fAngle = 0f;

			// Shifting by 0.5 centres the pad at the origin, and +y is treated as Down and -y as
			// Up. Each test uses a strict 45 degree cone, so a point exactly on a diagonal returns
			// None. Example: (0.9, 0.5) becomes (1, 0), which is 90 degrees from both vertical
			// tests and 0 from Right.
			vCheckVector.x -= 0.5f;
			vCheckVector.y -= 0.5f;
			vCheckVector.Normalize ();

			fAngle = Vector3.Angle(vUp, vCheckVector);
			if (fAngle < STAND_ANGLE) {
				return DaydreamTouchArea.Down;
			}

			vUp.y = -1f;
			fAngle = Vector3.Angle(vUp, vCheckVector);
			if (fAngle < STAND_ANGLE) {
				return DaydreamTouchArea.Up;
			}

			vUp = Vector3.right;
			fAngle = Vector3.Angle(vUp, vCheckVector);
			if (fAngle < STAND_ANGLE) {
				return DaydreamTouchArea.Right;
			}

			vUp.x = -1f;
			fAngle = Vector3.Angle(vUp, vCheckVector);
			if (fAngle < STAND_ANGLE) {
				return DaydreamTouchArea.Left;
			}

			return DaydreamTouchArea.None;
		}
	}
}
