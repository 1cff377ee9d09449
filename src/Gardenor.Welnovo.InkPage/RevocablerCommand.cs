using System;
using System.Windows.Input;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 可撤销的Command类。
    /// </summary>
    internal abstract class RevocablerCommand : IUndoCommand,ICommand
    {
        /// <summary>
        /// 执行方法。
        /// </summary>
        /// <param name="parameter">方法参数。</param>
        public abstract void Execute(object parameter);

        /// <summary>
        /// Execute的重载方法。
        /// </summary>
        /// <param name="paramter">执行方法参数。</param>
        /// <param name="isUndo">判断是否在Undo状态。</param>
        public abstract void Execute(object paramter, bool isUndo);

        /// <summary>
        /// Undo方法。
        /// </summary>
        public abstract void Uodo();

        /// <summary>
        /// 可执行改变的状态事件。
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// 判断是否可执行的方法。
        /// </summary>
        /// <param name="parameter">方法参数。</param>
        /// <returns>是否可执行。</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// 触发执行完方法后调用方法。
        /// </summary>
        /// <param name="e">事件。</param>
        protected virtual void OnCanExecuteChanged(EventArgs e)
        {
            this.CanExecuteChanged?.Invoke(this,e);
        }
    }
}
