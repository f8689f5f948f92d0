/*
 * Serves as the base controller for a unit. Start caches the Movement and User components on the
 * same GameObject and, when a User exists, the Animator on that User's gunShip. Subclasses
 * override the empty virtual hooks for animation, swipe input and boost. Subclasses also pass
 * AnimCallback to their movement as the death action, and it plays out the death sequence.
 */
namespace TELRATO
{
    using UnityEngine;

    public class Controller : MonoBehaviour
    {
        protected Animator _animator;
        protected Vector3 _vMoveDirection = Vector3.zero;

        protected Movement _pMovement;
        protected User _pUser;

        public Animator animator { get { return _animator; } }

        private EngineMgr _engineMgr;
        public bool IsPlayAnimation = true;

        // Use this for initialization

        virtual public void Start()
        {
            _pMovement = GetComponent<Movement>();
            _pUser = gameObject.GetComponent<User>();

            if(_pUser != null)
            {
                // The Animator comes from the User's gunShip, not from this object. Without a User
                // it stays null, and AnimCallback then returns at once.
                _animator = _pUser.gunShip.GetComponent<Animator>();
            }                       
        }

        virtual public void UpdateAnimation()
        {
        }

        virtual public void SwipeMoveTargetValue(ESwipeType type, float fRatio)
        {
        }

        public Movement movement { get { return _pMovement; } }

        public void AnimCallback(int layIndex, EAnimEventType eventType)
        {
            if( _animator == null )
            {
                return;
            }

            switch( eventType )
            {
                case EAnimEventType.eEnter:
                    _animator.SetBool( "Stop", true );
                    break;
                case EAnimEventType.eExit:
                    // The death effect is shown before the entity is destroyed. _pUser is needed
                    // here; it is non-null whenever _animator is, because _animator is only
                    // assigned through _pUser.
                    _animator.Stop();
                    _pUser.DisplayDeathEffect();

                    _pUser.DestroyEntity();
                    break;
            }
        }

        virtual public void SetUseBoost(bool BBOOSTON)
        {

        }

        public EngineMgr engineMgr
        {
            set { _engineMgr = value; }
            get { return _engineMgr; }
        }
    }
}
