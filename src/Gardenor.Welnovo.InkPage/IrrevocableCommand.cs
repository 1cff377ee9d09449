using System;
using System.Windows.Ink;
using System.Windows.Input;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 不可撤销的命令。
    /// </summary>
    public abstract class IrrevocableCommand : ICommand
    {
        /// <summary>
        /// 执行方法。
        /// </summary>
        /// <param name="parameter">方法参数。</param>
        public abstract void Execute(object parameter);

        /// <summary>
        /// 事件状态改变时执行的方法。
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// 不进行任何操作，只返回执行的状态。
        /// </summary>
        /// <param name="parameter">方法参数。</param>
        /// <returns>返回方法是否可以执行。</returns>
        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// 事件状态改变的方法。
        /// </summary>
        /// <param name="e">事件。</param>
        protected virtual void OnCanExecuteChanged(EventArgs e)
        {
            this.CanExecuteChanged?.Invoke(this, e);
        }
    }
}
