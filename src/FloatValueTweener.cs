/*
 * Animates one float shader property on the renderers under a game object through a shared
 * MaterialPropertyBlock, leaving the materials themselves untouched. Init collects the renderers
 * once, StartTween sets up a timed pulse, and Update drives it each unpaused frame until Reset
 * clears the blocks. Renderer work is skipped on the GearVR and Daydream platforms. Release undoes
 * Init so the component can be set up again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace TELRATO
{
	public class FloatValueTweener : MonoBehaviour
	{
		private bool _isInit;

		private MaterialPropertyBlock _matPropertyBlock;

		private List<Renderer> _listRenderer = new List<Renderer>();

		private int _propertyId;

		private float _totalTime;

		private float _haifTotalTime;

		private float _elaspedTime;

		private float _sourceValue;

		private float _destValue;

		private void Awake()
		{
			this._matPropertyBlock = new MaterialPropertyBlock();
		}

		public void Init(GameObject obj, string propertyName)
		{
			// A second Init is ignored until Release clears _isInit.
			if (this._isInit)
			{
				return;
			}
			if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
			{
				return;
			}
			this._propertyId = Shader.PropertyToID(propertyName);
			if (obj == null)
			{
				return;
			}
			Renderer[] componentsInChildren = obj.GetComponentsInChildren<Renderer>(true);
			int i = 0;
			int num = componentsInChildren.Length;
			while (i < num)
			{
				// Renderers whose shared material lacks the property, or that are already listed,
				// are left out.
				if (componentsInChildren[i].sharedMaterial != null && componentsInChildren[i].sharedMaterial.HasProperty(this._propertyId) && !this._listRenderer.Contains(componentsInChildren[i]))
				{
					this._listRenderer.Add(componentsInChildren[i]);
				}
				i++;
			}
			// With no matching renderer _isInit stays false, so Update does nothing and a later
			// Init may try again.
			if (this._listRenderer.Count == 0)
			{
				return;
			}
			this._isInit = true;
		}

		public void StartTween(float tweenTime, float sourceValue, float destValue)
		{
			// A zero or negative time leaves any running pulse as it is.
			if (tweenTime > 0f)
			{
				this.Reset();
				this._sourceValue = sourceValue;
				this._destValue = destValue;
				this._totalTime = tweenTime;
				this._haifTotalTime = this._totalTime * 0.5f;
			}
		}

		/// <summary>
		/// Drops destroyed renderers, which Unity's overloaded null check catches; stepping i back
		/// revisits the slot the next entry shifted into.
		/// </summary>
		private void ArrangeList()
		{
			int i = 0;
			int count = this._listRenderer.Count;
			while (i < count)
			{
				if (this._listRenderer[i] == null)
				{
					this._listRenderer.RemoveAt(i);
					count--;
					i--;
				}
				i++;
			}
		}

		private void SetValue(float value)
		{
			if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
			{
				return;
			}
			this.ArrangeList();
			this._matPropertyBlock.SetFloat(this._propertyId, value);
			int i = 0;
			int count = this._listRenderer.Count;
			while (i < count)
			{
				this._listRenderer[i].SetPropertyBlock(this._matPropertyBlock);
				i++;
			}
		}

		private void Update()
		{
			if (!this._isInit)
			{
				return;
			}
			if (TSingleton<GameEnviroment>.instance.isPauseGame)
			{
				return;
			}
			if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
			{
				return;
			}
			if (this._totalTime > 0f)
			{
				this._elaspedTime += Time.deltaTime;
				if (this._elaspedTime < this._haifTotalTime)
				{
					// The value rises linearly to (dest - source) at half time and falls back to
					// 0: with source 0, dest 1 and 2 seconds it is 0.5 at 0.5 s, 1 at 1 s and 0.5
					// at 1.5 s. The source only enters through the difference and is not added as
					// an offset.
					this.SetValue((this._destValue - this._sourceValue) * (this._elaspedTime / this._totalTime) * 2f);
				}
				else
				{
					this.SetValue((this._destValue - this._sourceValue) * ((this._totalTime - this._elaspedTime) / this._totalTime) * 2f);
				}
				// The last frame's value may pass slightly below zero, but Reset then removes the
				// blocks at once.
				if (this._elaspedTime >= this._totalTime)
				{
					this.Reset();
				}
			}
		}

		private void Reset()
		{
			this._sourceValue = 0f;
			this._destValue = 0f;
			this._totalTime = 0f;
			this._haifTotalTime = 0f;
			this._elaspedTime = 0f;
			if (Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream)
			{
				return;
			}
			this.ArrangeList();
			int i = 0;
			int count = this._listRenderer.Count;
			while (i < count)
			{
				// Setting a null block returns each renderer to its material's own values.
				this._listRenderer[i].SetPropertyBlock(null);
				i++;
			}
		}

		public void Release()
		{
			// Reset runs first, while the renderer list still holds the entries whose blocks it
			// clears.
			this.Reset();
			this._propertyId = 0;
			this._listRenderer.Clear();
			this._isInit = false;
		}
	}
}
