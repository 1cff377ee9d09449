/*
 * Undoes the latest revocable command: it takes the command from UndoCommandList, calls its Uodo
 * and adds it to RedoCommandList so RedoCommand can replay it.
 */
namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 撤销类。
    /// </summary>
    public class UndoCommand : IrrevocableCommand
    {
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// 撤销最近的操作。
        /// </summary>
        public override void Execute(object parameter)
        {
            IUndoCommand command = UndoCommandList.Get();
            // With nothing to undo, the redo list is left unchanged.
            if (command == null)
            {
                return;
            }

            command.Uodo();
            RedoCommandList.Add(command);
        }

    }
}
