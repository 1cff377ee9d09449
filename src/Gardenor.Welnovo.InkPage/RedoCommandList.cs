/*
 * Holds up to 20 commands for redo in one static list shared by the whole program. New commands
 * are added at the end and Get takes from the end, so the list behaves as a stack. The oldest
 * entry, at index 0, is the one dropped when the list is full or when Remove is called.
 */
using System.Collections.Generic;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 表示用于重做的命令队列
    /// </summary>
    public sealed class RedoCommandList
    {
        private static readonly int capacity = 20;

        private static readonly List<IUndoCommand> commands = new List<IUndoCommand>(capacity);

        /// <summary>
        /// Gets 获取存储的命令数
        /// </summary>
        public static int Count
        {
            get
            {
                return commands.Count;
            }

        }

        /// <summary>
        /// 添加新命令到集合尾部
        /// </summary>
        /// <param name="command">需要添加的命令</param>
        public static void Add(IUndoCommand command)
        {
            // When the list is full, the oldest command is dropped first; for example, with 20
            // stored, adding a 21st removes index 0 and the count stays 20.
            if (commands.Count >= capacity)
            {
                commands.RemoveAt(0);
            }

            commands.Add(command);
        }

        /// <summary>
        /// 移除最老的命令
        /// </summary>
        public static void Remove()
        {
            if (commands.Count <= 0)
            {
                return;
            }

            commands.RemoveAt(0);
        }

        /// <summary>
        /// 获取存储的最新的命令
        /// </summary>
        /// <returns>存储的最新的命令</returns>
        public static IUndoCommand Get()
        {
            // On an empty list this returns null instead of throwing; otherwise it removes and
            // returns the newest command.
            int count = commands.Count;
            if (count <= 0)
            {
                return null;
            }

            int index = count - 1;
            IUndoCommand command = commands[index];

            commands.RemoveAt(index);

            return command;
        }

        /// <summary>
        /// 清空队列
        /// </summary>
        public static void Clear()
        {
            commands.Clear();
        }
    }
}
