namespace TELRATO.FSM
{
    /// <summary>
    /// Represents an condition's base task class
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ConditionTask<T> where T : class
    {
        /// <summary>
        /// A transition test between two state flags. Subclasses override OnCheck, and the base
        /// always returns false.
        /// </summary>
        public ConditionTask() { }

        /// <summary>
        /// My prev branch state flag value
        /// </summary>
        public long prevState { get; private set; }

        /// <summary>
        /// My next branch state flag value
        /// </summary>
        public long nextState { get; private set; }

        /// <summary>
        /// 이 FSM task의 Hashcode.
        /// </summary>
        public int myId { get; private set; }

        /// <summary>
        /// 이 task를 수행하는 주체 (AIAgent or AIController)
        /// </summary>
        public T agent { get; private set; }
        /// <summary>
        /// task를 기본 인스턴스로 초기화.
        /// </summary>
        /// <param name="at"></param>
        /// <param name="hashCode"></param>
        /// <returns></returns>
        public bool Init(T at, int hashCode, long prev, long next)
        {
            // prev and next are the state flags this transition links. They are stored here so the
            // state machine can tell which branch the condition belongs to.
            agent       = at;
            myId        = hashCode;
            prevState   = prev;
            nextState   = next;
            return true;
        }

        /// <summary>
        /// 조건을 검사하여 TRUE 값이 반환되는것을 찾습니다.
        /// </summary>
        /// <returns></returns>
        public bool CheckCondition()
        {
            return OnCheck();
        }

        /// <summary>
        /// By default the condition is never met, so the transition never fires until a subclass
        /// overrides OnCheck.
        /// </summary>
        protected virtual bool OnCheck()
        {
            return false;
        }
    }
}
