/*
 * Syncs a renderer's local bounds with the serialized BoundBox once per component. A zero BoundBox
 * is filled from the skinned mesh renderer or mesh filter; otherwise BoundBox is written onto that
 * component. Start and OnEnable both call Init, but bInit lets only the first successful run take
 * effect. A skinned mesh renderer is preferred over a mesh filter.
 */
using UnityEngine;

public class BoundEditor : MonoBehaviour
{
    protected SkinnedMeshRenderer skinnedRnderer;
    protected MeshFilter meshFilter;

    protected Transform cachedTransform;

    public Bounds BoundBox;

    protected bool bInit = false;

    void Start()
    {
        Init();
    }

    void OnEnable()
    {
        Init();
    }

    void Init()
    {
        if (bInit) return;

        if (skinnedRnderer == null)
        {
            skinnedRnderer = GetComponent<SkinnedMeshRenderer>();    
            if (skinnedRnderer != null)
            {
                // A BoundBox left at its default, with zero center and zero extents, counts as
                // unset, so the current bounds are captured instead of overwritten.
                if (Vector3.zero == BoundBox.extents &&
                    Vector3.zero == BoundBox.center)
                {
                    BoundBox = skinnedRnderer.localBounds;
                }
                else
                {
                    skinnedRnderer.localBounds = BoundBox;        
                }

                cachedTransform = skinnedRnderer.transform;

                bInit = true;

                return;
            }
        }

        if (meshFilter == null)
        {
            meshFilter = GetComponent<MeshFilter>();
            if (meshFilter != null)
            {
                if (Vector3.zero == BoundBox.extents &&
                    Vector3.zero == BoundBox.center)
                {
                    BoundBox = meshFilter.mesh.bounds;          
                }
                else
                {
                    meshFilter.mesh.bounds = BoundBox;            
                }

                cachedTransform = meshFilter.transform;

                bInit = true;

                return;
            }
        }
    }
}
