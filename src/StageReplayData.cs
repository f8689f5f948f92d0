/*
 * Carries replay and next-stage flags plus the next StageElement. Reset clears all three and drops
 * the element reference.
 */
namespace TELRATO
{
    public class StageReplayData
    {
        public bool _isReplay = false;             //스테이지 리플레이 여부

        public bool _isNext = false;               // 다음 스테이지를 플레이하는지

        public StageElement _nextStageElem;

        public void Reset()
        {
            _isReplay = false;
            _isNext = false;
            _nextStageElem = null;
        }
    }
}
