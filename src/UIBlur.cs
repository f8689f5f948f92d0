/*
 * Gives this object's Image a blur material built from blurShader, and feeds _size to the shader's
 * _Size property whenever it changes. The material is attached in Start and OnEnable, removed from
 * the Image in OnDisable, and destroyed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBlur : MonoBehaviour 
{
	private Image _image;
	public float _preSize;
	[Range(0.0f, 20f)]
	public float _size = 1.0f;
	public Shader blurShader = null;
	private Material blurMaterial = null;

	protected void Start() 
	{
		_image = GetComponent<Image>();

		if (_image == null)
			return;
		
		blurMaterial = CheckShaderAndCreateMaterial(blurShader, blurMaterial);

		_image.material = blurMaterial;
    }

	public void OnEnable()
	{
		if(blurMaterial != null && _image != null)
		{
			_image.material = blurMaterial;
		}
	}

	public void OnDisable()
	{
		if(_image != null)
		{
			_image.material = null;
		}
	}

	public void OnDestroy() 
	{
		if (blurMaterial)
		{
			DestroyImmediate(blurMaterial);
		}
    }

	protected Material CheckShaderAndCreateMaterial (Shader s, Material m2Create)
	{
		// Without a shader the component disables itself, so Update stops running.
		if (!s)
        { 
			enabled = false;
			return null;
        } 
        
        // Reuses the passed material only when it already uses this supported shader; otherwise a
        // new one is built.
        if (s.isSupported && m2Create && m2Create.shader == s)
				return m2Create;
        
        if (!s.isSupported)
		{
			return null;
		}
        else
        {
			m2Create = new Material(s);
			m2Create.hideFlags = HideFlags.DontSave;
            
            if (m2Create)
            {
				return m2Create;
			} 
			else
			{
				return null;
			}
        }
    }


	private void Update()
	{
		// _preSize caches the last value sent, so the shader property is set only on frames where
		// _size changed.
		if(blurMaterial != null && _preSize != _size)
		{
			_preSize = _size;

			blurMaterial.SetFloat("_Size", _size);
		}
	}
}
