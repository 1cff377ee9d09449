using System;
using System.Windows.Input;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 通用Command类。
    /// </summary>
    public class CustomCommand : ICommand
    {
        /// <summary>
        /// 调用方法。
        /// </summary>
        protected Func<bool> canExecute;
        /// <summary>
        /// 执行方法。
        /// </summary>
        protected Action<object> execute;
        /// <summary>
        /// The result of the last CanExecute query; a missing canExecute means enabled.
        /// </summary>
        private bool lastCanExecute = true;

        /// <summary>
        /// 创建一个 <see cref="CustomCommand"/>的一个实例。
        /// </summary>
        public CustomCommand()
        {
        }

        /// <summary>
        /// 创建一个 <see cref="CustomCommand"/>的一个实例。
        /// </summary>
        /// <param name="execute">执行方法。</param>
        public CustomCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// 创建一个 <see cref="CustomCommand"/>的一个实例。
        /// </summary>
        /// <param name="execute">执行方法。</param>
        /// <param name="canExecute">调用方法。</param>
        public CustomCommand(Action<object> execute, Func<bool> canExecute)
        {
            // A null execute delegate is rejected at construction, so Execute never needs a null
            // check.
            this.execute = execute ?? throw new ArgumentNullException("excute");
            this.canExecute = canExecute;
        }

        /// <summary>
        /// 可以调用状态的更改情况。
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// 调用方法。
        /// </summary>
        /// <param name="parameter">方法参数。</param>
        /// <returns>是否可以执行方法方法。</returns>
        public bool CanExecute(object parameter)
        {
            // A missing canExecute means the command is always enabled.
            bool result = (canExecute == null) || canExecute();

            // CanExecuteChanged fires only when the result differs from the last query, so a
            // handler that calls CanExecute again gets the same result and does not recurse.
            if (result != this.lastCanExecute)
            {
                this.lastCanExecute = result;
                this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            }

            return result;
        }

        /// <summary>
        /// 执行方法。
        /// </summary>
        /// <param name="parameter">方法参数。</param>
        public void Execute(object parameter)
        {
            this.execute(parameter);
        }
    }
}
