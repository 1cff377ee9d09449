/*
 * State contract: report a status and act on the Context when Request runs it.
 */
namespace WelnovoPenAutoUpdate
{
    /// <summary>
    /// 状态接口
    /// </summary>
    public interface IState
    {
        UpdateStatus State { get; }

        void Handle(Context context);
    }
}
