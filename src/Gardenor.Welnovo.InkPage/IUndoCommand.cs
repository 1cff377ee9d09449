using System;
using System.Windows.Input;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 可回退的命令
    /// </summary>
    public interface IUndoCommand : ICommand
    {
        /// <summary>
        /// 回退
        /// </summary>
        void Uodo();
        
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="paramter"></param>
        void Execute(Object paramter, bool isUndo = false);
    }
}
