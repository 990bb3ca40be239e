// Stand-in for the larger program's service base (Nova.SampleFrameWork.Common), which is not here:
// it gives each deriving type one shared Instance.
namespace Nova.SampleFrameWork.Common
{
    public abstract class AbstractService<T> where T : AbstractService<T>, new()
    {
        public static T Instance { get; } = new T();
    }
}
