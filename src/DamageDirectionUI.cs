/*
 * Shows damage-direction indicators on four sides of the HUD. SetDamage sorts a hit's horizontal
 * direction into one of four 90-degree sectors around the camera and adds a timer of _fMaxTime to
 * that side's list. Each frame, Update counts the timers down, drops expired ones, and activates
 * as many of that side's five indicator objects as the side has live timers. Start must run first
 * to find the child objects named "Top 0" to "Right 4".
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
	public class DamageDirectionUI : MonoBehaviour
	{
		#region Field
		
		public float _fMaxTime = 1f;
		
		/// <summary>
		/// Five indicator slots per side. With more than five live hits on a side, all five slots
		/// are shown.
		/// </summary>
		GameObject[] _aTopObj = new GameObject[5];
		GameObject[] _aBottomObj = new GameObject[5];
		GameObject[] _aLeftObj = new GameObject[5];
		GameObject[] _aRightObj = new GameObject[5];
		
		/// <summary>
		/// Each entry is one hit's remaining display time in seconds.
		/// </summary>
		List<float> _listTop = new List<float>();
		List<float> _listBottom = new List<float>();
		List<float> _listLeft = new List<float>();
		List<float> _listRight = new List<float>();
		
		#endregion
		#region Unity
		
		void Start() {
			Transform tr = InGameUI.damageDirectionUI.transform;
			for(int i = 0; i < 5; ++i) {
				Transform trTopObj = tr.Find("Top " + i.ToString());
				if(trTopObj != null) {
					_aTopObj[i] = trTopObj.gameObject;
				}
				
				Transform trBottomObj = tr.Find("Bottom " + i.ToString());
				if(trBottomObj != null) {
					_aBottomObj[i] = trBottomObj.gameObject;
				}
				
				Transform trLeftObj = tr.Find("Left " + i.ToString());
				if(trLeftObj != null) {
					_aLeftObj[i] = trLeftObj.gameObject;
				}
				
				Transform trRightObj = tr.Find("Right " + i.ToString());
				if(trRightObj != null) {
					_aRightObj[i] = trRightObj.gameObject;
				}
			}
		}
		
		void Update() {
			int i = 0;
			
			// Removes expired entries in place. The index advances only when nothing was removed,
			// so the entry that shifts into slot i is not skipped.
			while(i < _listTop.Count) {
				_listTop[i] -= Time.deltaTime;
				
				if(_listTop[i] <= 0f) {
					_listTop.RemoveAt(i);
				}
				else {
					i++;
				}
			}
			
			int j = 0;
			while(j < _listBottom.Count) {
				_listBottom[j] -= Time.deltaTime;
				
				if(_listBottom[j] <= 0f) {
					_listBottom.RemoveAt(j);
				}
				else {
					j++;
				}
			}
			
			int k = 0;
			while(k < _listLeft.Count) {
				_listLeft[k] -= Time.deltaTime;
				
				if(_listLeft[k] <= 0f) {
					_listLeft.RemoveAt(k);
				}
				else {
					k++;
				}
			}
			
			int w = 0;
			while(w < _listRight.Count) {
				_listRight[w] -= Time.deltaTime;
				
				if(_listRight[w] <= 0f) {
					_listRight.RemoveAt(w);
				}
				else {
					w++;
				}
			}
			
			// Indicator p on a side is shown when that side has more than p live hits; for
			// example, three hits light indices 0 to 2.
			for(int p = 0; p < 5; ++p) {
				if(p < _listTop.Count) {
					_aTopObj[p].SetActive(true);
				}
				else {
					_aTopObj[p].SetActive(false);
				}
				
				if(p < _listBottom.Count) {
					_aBottomObj[p].SetActive(true);
				}
				else {
					_aBottomObj[p].SetActive(false);
				}
				
				if(p < _listLeft.Count) {
					_aLeftObj[p].SetActive(true);
				}
				else {
					_aLeftObj[p].SetActive(false);
				}
				
				if(p < _listRight.Count) {
					_aRightObj[p].SetActive(true);
				}
				else {
					_aRightObj[p].SetActive(false);
				}
			}
		}
		
		#endregion
		#region Function
		
		public void DamageUp() {
			_listTop.Add(_fMaxTime);
		}
		public void DamageDown() {
			_listBottom.Add(_fMaxTime);
		}
		public void DamageLeft() {
			_listLeft.Add(_fMaxTime);
		}
		public void DamageRight() {
			_listRight.Add(_fMaxTime);
		}
		
		public void SetDamage(Vector3 vPos, Vector3 vDamagePos) {
			Vector3 vFromTarget = vDamagePos - vPos;
			
			vFromTarget.y = 0f;
			vFromTarget.Normalize();
			
			// Rotating the flattened direction by -45 degrees of yaw puts the sector boundaries on
			// the diagonals. A hit straight ahead becomes (-0.71, 0, 0.71), so the forward dot is
			// positive and the right dot negative, which gives Up. A hit straight to the right
			// gives Right, one behind gives Down, and one to the left gives Left.
			Quaternion rot = Quaternion.Euler(0f, -45f, 0f);
			vFromTarget = rot * vFromTarget;
			vFromTarget.Normalize();
			
			Vector3 vCamForward = Camera.main.transform.forward;
			Vector3 vCamRight = Camera.main.transform.right;
			
			vCamForward.y = 0f;
			vCamRight.y = 0f;
			
			vCamForward.Normalize();
			vCamRight.Normalize();
			
			float fAngle = Vector3.Dot(vCamForward, vFromTarget);
			float fAngleRight = Vector3.Dot(vCamRight, vFromTarget);
			
			if(fAngle > 0f) {
				if(fAngleRight > 0f) {
					DamageRight();
				}
				else {
					DamageUp();
				}
			}
			else {
				if(fAngleRight > 0f) {
					DamageDown();
				}
				else {
					DamageLeft();
				}
			}
		}
		
		#endregion
	}
}
