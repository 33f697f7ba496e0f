/*
 * Event argument types that carry machine state, program status, tool, work offset and kinematic
 * axis data to event handlers. Each class derived from BaseMachineEventArgs allocates its payload
 * in its constructor, so a fresh instance never has a null payload. Its Clone builds a new
 * instance and copies the payload across. Clone does not carry IsChanged over, so every copy
 * starts with it false.
 */
using System;
using Utilities.MachineObject;
using Utilities.Kinematics;
using GlobalResource;

namespace Utilities.EventArgs
{
    /// <summary>
    /// Base class for Customized Event Arguments
    /// </summary>
    public abstract class BaseMachineEventArgs : System.EventArgs
    {
        /// <summary>
        /// Implement Clone() method, return BaseMachineEventArgs
        /// </summary>
        public abstract BaseMachineEventArgs Clone();
        /// <summary>
        /// Indicates whether changed or not
        /// </summary>
        public bool IsChanged { get; set; }        
    }


    /// <summary>
    /// Unlike the other argument classes here, none of these fields is initialised, so every axes
    /// field and ActiveWorkOffset is null until the sender assigns it.
    /// </summary>
    public class KinematicsLocationArgs : System.EventArgs
    {
        public Utilities.Kinematics.KinematicsMachineAxes Axes;
        public Utilities.Kinematics.KinematicsMachineAxes WKAxes;
        public Utilities.Kinematics.KinematicsMachineAxes RemainAxes;
        public Utilities.Kinematics.KinematicsMachineAxes BufferAxes;
        public string ActiveWorkOffset;
    }
    
    /// <summary>
    /// Machine State class
    /// </summary>
    public class MachineStateArgs : BaseMachineEventArgs
    {
        /// <summary>
        /// Machines state
        /// </summary>
        public MachineState state { get; set; }

        public MachineStateArgs() :base() 
        { 
            state = new MachineState(); 
        }

        /// <summary>
        /// Return a copy of current MachineStateArgs
        /// </summary>
        public override BaseMachineEventArgs Clone()
        {
            // The payload comes from MachineState.Clone and replaces the state that the
            // constructor allocated.
            var retArgs = new MachineStateArgs();
            (retArgs as MachineStateArgs).state = state.Clone();
            return retArgs;
        }

    }

    /// <summary>
    /// Carries the CNC program status. The constructor allocates an empty CNCProgram, so handlers
    /// can read it without a null check unless the sender sets it to null.
    /// </summary>
    public class ProgramStatusArgs : BaseMachineEventArgs
    {
        public CNCProgram cncProgram = null;

        public ProgramStatusArgs()
        {
            cncProgram = new CNCProgram();
        }

        public override BaseMachineEventArgs Clone()
        {
            var retArgs = new ProgramStatusArgs();
            retArgs.cncProgram = this.cncProgram.Clone();
            return retArgs;
        }
    }

    /// <summary>
    /// Tool change事件参数类
    /// </summary>
    public class ToolChangeArgs : BaseMachineEventArgs
    {
        /// <summary>
        /// 当前机床刀具信息类
        /// </summary>
        public CNCToolInfo ToolInfo = null;

        public ToolChangeArgs()
        {
            ToolInfo = new CNCToolInfo();
        }

        /// <summary>
        /// Return a copy this obj
        /// </summary>
        /// <returns></returns>
        public override BaseMachineEventArgs Clone()
        {
            var retArgs = new ToolChangeArgs();
            retArgs.ToolInfo = ToolInfo.Clone();
            return retArgs;
        }
    }


    /// <summary>
    /// Worok offset Change 事件参数类
    /// </summary>
    public class WorkoffsetChangeArgs : BaseMachineEventArgs
    {
        /// <summary>
        /// The setter is public, so a sender may replace the offset object created in the
        /// constructor or set it to null.
        /// </summary>
        public CNCWorkoffset MachineWorkoffset { get; set; }

        public WorkoffsetChangeArgs() : base()
        {
            MachineWorkoffset = new CNCWorkoffset();
        }

        /// <summary>
        /// Return a copy this obj
        /// </summary>
        /// <returns></returns>
        public override BaseMachineEventArgs Clone()
        {
            var retArgs = new WorkoffsetChangeArgs();
            (retArgs as WorkoffsetChangeArgs).MachineWorkoffset = this.MachineWorkoffset == null ? null : this.MachineWorkoffset.Clone();
            return retArgs;
        }
    }

}
