/*
 * Holds up to 20 undoable commands in one static list shared by the whole program, with the newest
 * at the end. Get removes and returns the newest entry, so undo runs in reverse order, and a full
 * list drops the oldest entry at index 0. Adding a command that is not part of an undo step
 * empties RedoCommandList.
 */
using System.Collections.Generic;

namespace Gardenor.Welnovo.InkPage
{
    /// <summary>
    /// 表示用于撤销的命令队列
    /// </summary>
    public sealed class UndoCommandList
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
        /// <param name="isUndo">将添加的命令是否为撤销操引发的一个动作</param>
        public static void Add(IUndoCommand command, bool isUndo = false)
        {
            // For example, with 20 stored, adding another removes the oldest and the count stays
            // 20.
            if (commands.Count >= capacity)
            {
                commands.RemoveAt(0);
            }

            commands.Add(command);

            // 如果该添加操作并非进行撤销操友引发的一个动作，那么重做栈即刻清空
            if (!isUndo)
            {
                RedoCommandList.Clear();
            }
        }

        /// <summary>
        /// 移除最老的命令
        /// </summary>
        public static void Remove()
        {
            if (commands.Count > 0)
            {
                commands.RemoveAt(0);
            }
        }

        /// <summary>
        /// 获取存储的最新的命令， 如果没有则返回 null
        /// </summary>
        /// <returns>存储的最新的命令， 如果没有则返回 null</returns>
        public static IUndoCommand Get()
        {
            // This returns null when the list is empty, so callers must check the result before
            // using it.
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
