/*
 * Event arguments for a command reply: a type fixed at construction, plus a message, a numeric
 * value and a success flag that the sender sets after creating it.
 */
using System;
using Utilities.CommandDef;
using Utilities.Kinematics;
using GlobalResource;

namespace Utilities.EventArgs
{
    public class CommandArgs : System.EventArgs
    {
        private CommandArgsType m_type = CommandArgsType.None;
        /// <summary>
        /// Callers can change Message, Value and ISOK later, but not the type.
        /// </summary>
        public CommandArgs(CommandArgsType type)
        {
            m_type = type;
        }

        /// <summary>
        /// 事件型態
        /// </summary>
        public CommandArgsType Type { get { return m_type; } }

        /// <summary>
        /// 事件回覆的工件名稱或失敗的原因
        /// </summary>
        public string Message = "";

        /// <summary>
        /// 事件回覆的值
        /// </summary>
        public double Value = 0;

        /// <summary>
        /// 成功/失敗
        /// </summary>
        public bool ISOK = true;

    }//end of class
}// end of namespace
