namespace TELRATO.FSM
{
    /// <summary>
    /// Represents an action's base task class.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ActionTask<T> where T : class
    {
        /// <summary>
        /// To deside whether this Action task is already executed or not
        /// </summary>
        private bool _checkExecute = false;
        /// <summary>
        /// To deside whether this Action task is stop executing
        /// </summary>
        private bool _checkStop = false;

        public ActionTask() {}

        /// <summary>
        /// 인스턴스의 HascCode() 로 받아온 값입니다. 시스템 종료시까지는 중복되지 않습니다.
        /// </summary>
        public int myId { get; private set; }

        /// <summary>
        /// 이 Action을 수행하는 subject(AIAgent or AIController)의 레퍼런스
        /// </summary>
        public T agent { get; private set; }
        
        /// <summary>
        /// Init and Activate both clear the flags so the next ExecuteAction call runs OnExecute
        /// again.
        /// </summary>
        public bool Init(T at, int hashCode)
        {
            agent = at;
            myId = hashCode;

            _checkExecute = false;
            _checkStop = false;
            return true;
        }

        public void Activate()
        {
            _checkExecute = false;
            _checkStop = false;
        }

        public void Deactivate()
        {
            // OnStop runs only if OnExecute has already run, so an action that never started gets
            // no stop callback.
            if (_checkExecute) OnStop();

            _checkExecute = false;
            _checkStop = false;
        }
        
        protected void EndAction()
        {
            // Only a flag is set. The next ExecuteAction call sees it, returns false once and
            // clears it.
            _checkStop = true;
        }

        /// <summary>
        /// The first call runs OnExecute and returns true. Later calls run OnUpdate until
        /// EndAction, then return false once. Because _checkExecute is still true afterwards, the
        /// next calls run OnUpdate again unless Activate resets it.
        /// </summary>
        public bool ExecuteAction()
        {
            if (!_checkExecute)
            {
                _checkExecute = true;
                OnExecute();
            }
            else
            {
                if (_checkStop)
                {
                    _checkStop = false;
                    return false;
                }
                else
                {
                    OnUpdate();
                }
            }

            return true;
        }

        protected virtual void OnExecute() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnDebugUpdate() { }
        protected virtual void OnStop() { }
    }
}
