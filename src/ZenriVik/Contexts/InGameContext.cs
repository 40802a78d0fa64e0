/*
 * Context that applies only while GameManager.Instance.inGame is true.
 */
namespace ZenriVik.Contexts
{
    public class InGameContext : Context
    {
        public InGameContext()
        {
            this.AddCriteria(() => GameManager.Instance.inGame);
        }
    }
}
