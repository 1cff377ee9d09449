/*
 * Replays the next command from RedoCommandList, passing it the object that command's Uodo pushed
 * onto UndoObjectStack, with isUndo true.
 */
namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 重做命令
    /// </summary>
    public class RedoCommand : IrrevocableCommand
    {
        /// <summary>
        /// 重做Undo操作，当Undo操作被覆盖，那么你无法再Redo那些操作。
        /// </summary>
        /// <param name="parameter">Undo操作所传递的Object.</param>
        public override void Execute(object parameter)
        {
            var command = RedoCommandList.Get();
            if (command == null)
            {
                return;
            }

            // Each Uodo pushes one object before its command reaches the redo list, and that
            // pairing lets this pop match the command.
            var undoObject = UndoObjectStack.Pop();
            command.Execute(undoObject, true);
        }
    }
}
