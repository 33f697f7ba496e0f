/*
 * Rotates the probe head instead of the rotary table, reusing the table command's behaviour but
 * sending each rotation as a wrist move and showing its own learn prompt.
 */
using System;
using NCLiteCore.Features;
using NCLiteCore.MathRoutines;
using Utilities;
using NCLiteCore.ExecuteManager;
using Utilities.LogFileOutput;
using GlobalResource;
using NCLiteCore.Commands.Move;
using Utilities.Kinematics;

namespace NCLiteCore.Commands
{
    public class CommandRotateHead : CommandMoveRotaryTable
    {
        public CommandRotateHead(ref ExecuteManagerClass executeManager, int commandID, CommandType ctype, TipObject tip)
            : base(ref executeManager, commandID, ctype, tip)
        {
            m_learningMessages = new string[2];
            m_learningMessages[0] = StringRes.MSG_ROTATE_HEAD_LEARN;
            m_learningMessages[1] = StringRes.PCD_ADD_COMMAND;
            m_learnPointType = new LearnPointType[1];
            m_learnPointType[0] = LearnPointType.Single;
            m_needMonitorRunning = true;
        }

        /// <summary>
        /// Sends the rotation as a wrist request with no second axis and a value of 0, in place of
        /// the base class request.
        /// </summary>
        protected override int CreateRotateAxisRequest(MachineAxesEnum axis, double target)
        {
            return CreateMoveWristRequest(axis, target, (MachineAxesEnum)(-1), 0);
        }
    }        
}
