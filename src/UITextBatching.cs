/*
 * Moves this object under _target while a "(delegate)" object takes its old hierarchy slot. Each
 * frame this object copies the delegate's world position and active-in-hierarchy state.
 */
using UnityEngine;

public class UITextBatching : MonoBehaviour
{
    [SerializeField]
    private GameObject _target;
    private GameObject _delegate;

    private void Start()
    {
        _delegate = new GameObject("(delegate)" + name);
        
        _delegate.transform.parent = gameObject.transform.parent;
        _delegate.transform.localPosition = transform.localPosition;
        // AddComponent runs OnEnable at once, before Owner is assigned, so that first call finds
        // Owner null and does nothing.
        _delegate.AddComponent<DelegateState>().Owner = gameObject;

        transform.parent = _target.transform;
    }

    private void Update()
    {
        transform.position = _delegate.transform.position;
        gameObject.SetActive(_delegate.activeInHierarchy);
    }

    private class DelegateState : MonoBehaviour
    {
        public GameObject Owner;

        /// <summary>
        /// Update stops once the owner is inactive, so re-enabling the delegate snaps the owner to
        /// it and reactivates it.
        /// </summary>
        private void OnEnable()
        {
            if (Owner != null)
            {
                Owner.transform.position = transform.position;
                Owner.SetActive(true);
            }
        }

        private void OnDisable()
        {
            if (Owner != null)
            {
                Owner.SetActive(false);
            }
        }
    }
}
