/*
 * Queues tagged machine requests and carries them through execution and reply handling.
 * ExecuteManagerClass builds each request with a fresh tag from IncTag, the caller queues it with
 * AddToList, and Execute runs a range of queued tags in order; requests that report
 * ExecutingOnCNCThread stay in the ExecuteList. A background loop in ProcessResponses polls the
 * machine manager and finds the queued request by the reply's tag. It lets that request process
 * the reply, raises ExecuteObjectCompleted on success, and drops the request from the list. Init
 * must run before any queue call, and StartWorking must run before replies are handled.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections;

namespace NCLiteCore.ExecuteManager
{
	using ObjectExecutionCompletedHandler = NCLiteCore.Core.ObjectExecutionCompletedHandler;
	using System.Threading;
	using Utilities;
	using Utilities.LogFileOutput;
	using Utilities.Kinematics;
	using Utilities.CommandDef;
	using InterfaceObject;
	using MathRoutines;
	using System.Collections;
	using System.Collections.Generic;


	/// <summary>
	/// Ordered store of pending requests, looked up by tag, plus a wall-clock timer that callers
	/// reset and poll.
	/// </summary>
	public class ExecuteList
	{
		/// <summary>
		/// Seconds allowed since the last ResetTimeout. A value of zero or less becomes 1000000
		/// seconds, about 11.6 days, so Init's ExecuteList(0) practically never times out.
		/// </summary>
		private int m_timeout;// in seconds
		private DateTime m_lastTime;

		List<InterfaceObjectClass> theList = new List<InterfaceObjectClass>();
		private readonly object m_listLock = new object();

		public ExecuteList(int timeout)
		{
			m_timeout = timeout;
			if (m_timeout <= 0)
				m_timeout = 1000000;
			ResetTimeout();
		}

		public void ResetTimeout()
		{
			m_lastTime = DateTime.Now;
		}

		/// <summary>
		/// True once more than m_timeout seconds, fractions included, have passed since the last
		/// ResetTimeout or construction; reading it changes no state.
		/// </summary>
		public bool IsTimedOut
		{
			get
			{
				TimeSpan d = DateTime.Now.Subtract(m_lastTime);
                return d.TotalSeconds > m_timeout;
			}
		}

		public void AddToList(InterfaceObjectClass interObj)
		{
			lock (m_listLock)
				theList.Add(interObj);
		}

		public void ClearQueue()
		{
			Bugout.WriteFile(DebugLevels.ProgramDebug, String.Format("execution Queue ClearQueue:"));
			lock (m_listLock)
				theList.Clear();
		}

		public int Count
		{
			get
			{
				return theList.Count;
			}
		}


		/// <summary>
		/// Linear search that returns the first object with the given tag, or null when none
		/// matches, so duplicate tags hide all but the earliest.
		/// </summary>
		public InterfaceObjectClass GetFromList(int tag)
		{
			if (theList == null)
			{
				Bugout.WriteFile(DebugLevels.ProgramDebug, String.Format("GetFromList: the List is NULL "));
				return null ;
			}
			lock (m_listLock)
			{
				foreach (InterfaceObjectClass obj in theList)
					if (obj.Tag == tag)
						return obj;
			}
			return null;
		}

		/// <summary>
		/// Only the head of the list is examined. obj is set to the head even when it is still
		/// Pending and false is returned; on an empty list obj is null. Exceptions are logged and
		/// reported and give false.
		/// </summary>
		public bool GetOldestIfNotPending(out InterfaceObjectClass obj)
		{
			bool bResult = false;
			obj = null;
			try
			{
				if (theList.Count < 1)
				{
					Bugout.WriteFile(DebugLevels.ProgramDebug, String.Format("GetOldest execution Queue list count: {0} ", theList.Count));
					return bResult;
				}
				int i = 0;

				obj = theList[i];
				Bugout.WriteFile(DebugLevels.ProgramDebug, String.Format("GetOldest execution Queue list count: {0}     {1}    {2}   {3} ", theList.Count, obj.Type.ToString(), obj.Status, obj.Tag));
				if (obj.Status != InterfaceObjectStatus.Pending)
					bResult = true;

			}
			catch (Exception e)
			{
				Bugout.WriteFile(DebugLevels.ProgramDebug, String.Format("GetOldest execution Queue list count: ") + e.StackTrace);
				Bugout.CreateException(e);
			}
			return bResult;
		}

		public bool Remove(InterfaceObjectClass obj)
		{
			lock (m_listLock)
				return theList.Remove(obj);
		}

		/// <summary>
		/// Returns null for an index at or past the end; the index must not be negative.
		/// </summary>
		public InterfaceObjectClass GetItem(int index)
		{
			InterfaceObjectClass obj = null;
			lock (m_listLock)
			{
				if (theList.Count > 0)
				{
					if (index < theList.Count)
					{
						obj = (InterfaceObjectClass)theList[index];
					}
				}
			}
			return obj;
		}
	}


	public class ExecuteManagerClass
	{
		/// <summary>
		/// Last tag handed out; tags start at 1 because IncTag increments before use.
		/// </summary>
		private int m_tagNumber = 0;

		protected ExecuteList m_executeList;

		private Thread procThread;

		/// <summary>
		/// Called from the ProcessResponses loop, so handlers run on that loop's thread and receive
		/// the completed reply.
		/// </summary>
		public Core.ObjectExecutionCompletedHandler ExecuteObjectCompleted;

		/// <summary>
		/// Gates reply polling: Execute sets it and Abort clears it, and the loop keeps sleeping
		/// while it is false.
		/// </summary>
		private bool m_processResponse;

		/// <summary>
		/// Volatile so that the polling loop sees StopThread's write; clearing it ends the loop
		/// within about one 100 ms sleep.
		/// </summary>
		private volatile bool m_bProcess = true;

		public ExecuteManagerClass()
		{
		}

		private void InvokeExecuteObjectCompletedEvent(CmdMsg msg)
		{
			if (ExecuteObjectCompleted != null)
				ExecuteObjectCompleted(msg);
		}

		/// <summary>
		/// Must run before Execute, AddToList or StartWorking, since they all use m_executeList;
		/// calling it again discards the existing queue.
		/// </summary>
		public void Init()
		{
			m_executeList = new ExecuteList(0);
		}

		public void StartWorking()
		{
			NCGUtility.CreateThread(ref procThread, new ThreadStart(ProcessResponses), "ExecuteManager ProcessResponses(ExecuteManager.cs)", System.Threading.Thread.CurrentThread.CurrentUICulture, System.Threading.Thread.CurrentThread.CurrentCulture);
		}

		/// <summary>
		/// Requires StartWorking to have created procThread. Join waits at most one second and
		/// returns whether or not the loop has finished.
		/// </summary>
		public void StopThread()
		{
			m_bProcess = false;
			procThread.Join(1000);
		}

		/// <summary>
		/// Execute all of the requests (or a particular subset) contained in the list.
		/// </summary>
		public ErrorCode Execute(int start, int end)
		{
			// start and end are tags, not list positions, and a negative value means the first or
			// last tag in the queue. Example: with queued tags 5, 6 and 7, Execute(-1,-1) runs
			// tags 5 to 7; 7 minus 5 is 2, below the count of 3, so the range is accepted.
			ErrorCode returnCode = ErrorCode.ok;
			// Set before any check, so reply polling resumes even when the call returns an error.
			m_processResponse = true;

			// If someone is requesting all of the list to get executed (start=-1, end=-1)
			if (start < 0 && m_executeList.Count > 0)
				start = m_executeList.GetItem(0).Tag;

			if (end < 0 && m_executeList.Count > 0)
				end = m_executeList.GetItem(m_executeList.Count - 1).Tag;

			// Every call clears the machine error, pushes the touch count and deviation range to
			// the probe setup, and records the current rotary angles as the last commanded ones
			// before anything runs.
			MachineManager mac = Core.MachineManager;
			mac.ClearMachineError();

			GlobalManager gMgr = Core.GlobalManager;
			uint touch = gMgr.TouchNumber;
			double range = gMgr.TouchDeviationRange;
			mac.SetProbing(touch, range);

			MachineAxes ma = new MachineAxes();
			mac.GetCounters(ref ma);
			gMgr.LastCommandedAngles = ma.ABC;

			int numInQueue = m_executeList.Count;

			// An end below start collapses the range to one tag. With an empty queue and -1, -1,
			// both values stay -1; the difference 0 is not below the count 0, so the call returns
			// InvalidExecuteListArgument.
			if (end < start)
				end = start;

			if ((end - start) >= numInQueue)
			{
				returnCode = ErrorCode.InvalidExecuteListArgument;
				return returnCode;
			}
			for (int i = start; i <= end; i++)
			{
				// A tag in the range with no queued object, for example one that was created but
				// never added, yields InvalidExecuteListArgument and stops the loop.
				InterfaceObjectClass obj = m_executeList.GetFromList(i);
				if (obj != null)
				{
					Bugout.WriteFile(DebugLevels.ProgramDebug, "Requesting Execute For tag number " + obj.Tag);
					returnCode = obj.Execute();
					// If the return code came back as ExecutingOnCNCThread (the proper value), don't remove the item from the list
					if (returnCode != ErrorCode.adding_to_queue)
						m_executeList.Remove(obj);
				}
				else
					returnCode = ErrorCode.InvalidExecuteListArgument;

				// Any code other than NoError or ExecutingOnCNCThread stops the run and leaves
				// later tags queued; the last code seen is returned.
				if (returnCode != ErrorCode.ok && returnCode != ErrorCode.adding_to_queue)
					break;
			}
			return returnCode;
		}

		/// <summary>
		/// Drops every queued request, so later replies find no matching tag, and halts reply
		/// polling until the next Execute.
		/// </summary>
		public void Abort()
		{
			ClearQueue();
			m_processResponse = false;
		}
		/// <summary>
		/// Monitors the response queue from Execute.Ready() for responses from the machine.
		/// </summary>
		public void ProcessResponses()
		{
			// Paired with DecrementalThread at the end, so the thread count also drops after an
			// exception leaves the loop.
			NCGUtility.IncremetalThread();
			ErrorCode final = ErrorCode.ok;
			// One message object is reused for every reply and filled by reference on each poll.
			CmdMsg response = new CmdMsg();

			Bugout.WriteFile(DebugLevels.ProgramDebug, "##### ExecuteManagerClass.ProcessResponses Thread Started " + Thread.CurrentThread.ManagedThreadId.ToString() + " " + Thread.CurrentThread.Name);

			try
			{
				while (m_bProcess && NCGUtility.ApplicationRunning)
				{
					if (m_processResponse)
					{
						MachineManager mach = Core.MachineManager;
						if (mach.GetMachineResponse(ref response))
						{
							Bugout.WriteFile(DebugLevels.ProgramDebug, string.Format("ProcessResponses: {0}, {1}, {2} ", response.Status, response.Result, response.Type));
							// Replies are matched to requests only by tag; a reply whose tag is
							// not queued is logged and otherwise ignored.
							InterfaceObjectClass obj = m_executeList.GetFromList(response.Tag);
							Bugout.WriteFile(DebugLevels.ProgramDebug, "ProcessResponses Receive Machine Response --" + response.Type.ToString());
							if (obj != null)
							{
								// On failure no completion event is raised. Either way the object
								// is removed, so each request has at most one reply handled.
								if ((final = obj.ProcessResponse(response)) != ErrorCode.ok)
									Bugout.WriteFile(DebugLevels.ProgramDebug, "ProcessResponses Fail Catch--" + response.Type.ToString() + final.ToString());
								else
								{
									response.Status = eExecuteStatus.completed;
									InvokeExecuteObjectCompletedEvent(response);
								}
								m_executeList.Remove(obj);
								Console.WriteLine("[ExecuteManager - ProcessResponses] execute List remove obj={0}, total={1}", obj.Tag, m_executeList.Count);
								Bugout.WriteFile(DebugLevels.ProgramDebug, "ProcessResponses {0} : {1} is removed from m_executeList.", response.Type, obj.Tag);
								
							}
							else
							{
								Console.WriteLine("Hey! We have a tag mismatch!\n");
								Bugout.WriteFile(DebugLevels.ProgramDebug, "ProcessResponses Hey! We have a tag mismatch!\n");
								Bugout.WriteFile(DebugLevels.ProgramDebug, string.Format("ProcessResponses: {0}, {1}, {2} ", response.Status, response.Result, response.Type));
							}
						}
					}
					// The 100 ms sleep runs on every pass, whether or not polling is enabled or a
					// reply arrived.
					Thread.Sleep(100);
				}
			}
			catch (Exception e)
			{
				// Any exception ends the loop for good; the thread logs and exits, and replies
				// stop being handled until a new thread is started.
				Bugout.WriteFile(DebugLevels.ProgramDebug, "Exception caught in ProcessResponses");
				Bugout.WriteException(e);
				Bugout.CreateException(e);
			}
			Bugout.WriteFile(DebugLevels.ProgramDebug, "##### ExecuteManagerClass.ProcessResponses Thread Is Ending " + Thread.CurrentThread.ManagedThreadId.ToString() + " " + Thread.CurrentThread.Name);
			NCGUtility.DecrementalThread();
		}

		/// <summary>
		/// Creates an interface object to go to machine manager, update the work offset.
		/// </summary>
		/// <param name="obj">Returns the interface object we create</param>
		/// <returns>Returns the Tag number for this command.  This number lets you put it in the queue.</returns>
		public int CreateUpdateWorkOffsetRequest(out UpdateWorkOffsetInterfaceObject obj,
			string gName, TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			// IncTag runs while the object is built, so the returned m_tagNumber equals the new
			// object's tag. The object is not queued; the caller must pass it to AddToList before
			// Execute can reach it. The other Create methods follow the same pattern.
			obj = new UpdateWorkOffsetInterfaceObject(IncTag(),
				gName, tip, workoffset, xform);
			return m_tagNumber;
		}

		/// <summary>
		/// Creates an interface object to go to machine manager, update the tool offset.
		/// </summary>
		/// <param name="obj">Returns the interface object we create</param>
		/// <returns>Returns the Tag number for this command.  This number lets you put it in the queue.</returns>
		public int CreateUpdateToolOffsetRequest(out UpdateToolOffsetInterfaceObject obj,
			string toolNumber, double lengthWear, double diameterWear, TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new UpdateToolOffsetInterfaceObject(IncTag(), toolNumber, lengthWear, diameterWear,
				tip, workoffset, xform);
			return m_tagNumber;
		}

		/// <summary>
		/// Creates a request to go to machine manager to get the counters
		/// </summary>
		/// <param name="obj">Returns the interface object we create</param>
		/// <returns>Returns the Tag number for this command.  This number lets you put it in the queue.</returns>
		public int CreateReadCounterRequest(out ReadCounterInterfaceObject obj, TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new ReadCounterInterfaceObject(IncTag(), tip, workoffset, xform);
			return m_tagNumber;
		}

		/// <summary>
		/// Create a request object to execute a move command
		/// </summary>
		/// <param name="target">Target point to move to. (ABC are angles in degrees)</param>
		/// <param name="speed">Movement feed rate in Inches per minute</param>
		/// <param name="obj">returns the created object</param>
		/// <returns>Returns the Tag number for this command.  This number lets you put it in the queue.</returns>
		public int CreateMoveRequest(double[] target, double speed, out MoveInterfaceObject obj,
			TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new MoveInterfaceObject(IncTag(), speed, target, tip, workoffset, xform);
			return m_tagNumber;
		}

		/// <summary>
		/// Create a request object to execute a one axis move command
		/// </summary>
		/// <param name="axis">Which Axis the target list to move to. </param>
		/// <param name="speed">Movement feed rate in Inches per minute</param>
		/// <param name="obj">returns the created object</param>
		/// <returns>Returns the Tag number for this command.  This number lets you put it in the queue.</returns>
		public int CreateOneAxisMoveRequest(MachineAxesEnum axis, double target, double speed,
			out MoveOneAxisInterfaceObject obj,
			TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new MoveOneAxisInterfaceObject(IncTag(), speed, axis, target, tip, workoffset, xform);
			return m_tagNumber;
		}

		public int CreateMoveRotaryTableRequest(MachineAxesEnum axis, double target, double speed, out MoveRotaryTableInterfaceObject obj,
				TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new MoveRotaryTableInterfaceObject(IncTag(), speed, axis, target, tip, workoffset, xform);
			return m_tagNumber;
		}

		public int CreateSearchMoveRotaryTableRequest(MachineAxesEnum axis, double target, double speed, out SearchMoveRotaryTableInterfaceObject obj,
		TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new SearchMoveRotaryTableInterfaceObject(IncTag(), speed, axis, target, tip, workoffset, xform);
			return m_tagNumber;
		}

		public int CreateMeasureRotaryRequest(MachineAxesEnum axis, double target, bool bSearch, double speed, out MeasureRotaryInterfaceObject obj,
		TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new MeasureRotaryInterfaceObject(IncTag(), speed, axis, target, bSearch, tip, workoffset, xform);
			return m_tagNumber;
		}

		
		public int CreateMoveWristRequest(MachineAxesEnum axis1, double target1, MachineAxesEnum axis2, double target2, double speed, out MoveWristInterfaceObject obj,
				TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new MoveWristInterfaceObject(IncTag(), speed, axis1, target1,axis2,target2, tip, workoffset, xform);
			return m_tagNumber;
		}
		/// <summary>
		/// Create a request object to execute a feature command
		/// </summary>
		/// <param name="target">Target point to measure</param>
		/// <param name="retractSpeed">Movement feed rate in Inches per minute</param>
		/// <param name="obj">returns the created object</param>
		public int CreateMeasureRequest(double[] target, double retractSpeed, out MeasureInterfaceObject obj,
				TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new MeasureInterfaceObject(IncTag(), target, retractSpeed, tip, workoffset, xform);
			return m_tagNumber;
		}
        /// <summary>
        /// Create a request object to execute a probe point command
        /// </summary>
        /// <param name="prehit">Probe Point to Measure</param>
        /// <param name="target">Target point to measure</param>
        /// <param name="moveSpeed">move feed rate in Inches per minute</param>
        /// <param name="obj">returns the created object</param>
        public int CreateMeasureRequest(double[] prehit, double[] target, double moveSpeed, out MeasureInterfaceObject obj,
				TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
        {
            // This overload passes the move speed ahead of the prehit and target points, while the
            // overload above passes the target before the retract speed.
            obj = new MeasureInterfaceObject(IncTag(), moveSpeed, prehit, target, tip, workoffset, xform);
            return m_tagNumber;
        }
		public int CreateSearchMeasureRequest(double[] prehit, double[] target, double moveSpeed, out SearchMeasureInterfaceObject obj,
				TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
        {
            obj = new SearchMeasureInterfaceObject(IncTag(), moveSpeed, prehit, target, tip, workoffset, xform);
            return m_tagNumber;
        }
		/// <summary>
		/// Create a request object to execute a manual feature command
		/// </summary>
		/// <param name="obj">returns the created object</param>
		public int CreateManualMeasureRequest(out ManualMeasureInterfaceObject obj,
				TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new ManualMeasureInterfaceObject(IncTag(), tip, workoffset, xform);
			return m_tagNumber;
		}

		public int CreateProbeRotationRequest(double angle, out ProbeRotationInterfaceObject obj,
				TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new ProbeRotationInterfaceObject(IncTag(), angle, tip, workoffset, xform);
			return m_tagNumber;
		}

		/// <summary>
		/// Create a request object to execute a reload probe
		/// </summary>
		/// <param name="obj">returns the created object</param>
		public int CreateLoadProbeRequest(out LoadProbeInterfaceObject obj,
				TipObject tip,
			WorkOffsets workoffset,
			Transform xform,
			int pocketNumber)
		{
			obj = new LoadProbeInterfaceObject(IncTag(), tip, workoffset, xform, pocketNumber);
			return m_tagNumber;
		}

		/// <summary>
		/// Create a request object to set the active work offset
		/// </summary>
		/// <param name="gcode">The G code we wish to activate</param>
		/// <param name="obj">returns the created object</param>
		public int CreateActiveWorkOffsetRequest(string gcode, out ActiveWorkOffsetInterfaceObject obj,
				TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new ActiveWorkOffsetInterfaceObject(IncTag(), gcode, tip, workoffset, xform);
			return m_tagNumber;
		}

		public int CreateSuspendRequest( out SuspendInterfaceObject obj,
				TipObject tip,
			WorkOffsets workoffset,
			Transform xform)
		{
			obj = new SuspendInterfaceObject(IncTag(), tip, workoffset, xform);
			return m_tagNumber;
		}

		/// <summary>
		/// Put an existing interface object onto the execute list.
		/// </summary>
		/// <param name="interObj">Object we are putting onto the list</param>
		public void AddToList(InterfaceObjectClass interObj)
		{
			m_executeList.AddToList(interObj);
		}

		public void RemoveFromList(InterfaceObjectClass interObj)
		{
			try
			{
				// The queued object is found by tag, so a different instance carrying the same tag
				// is removed too. A null argument throws inside the try and is only logged and
				// reported.
				InterfaceObjectClass obj = m_executeList.GetFromList(interObj.Tag);
				if (obj != null)
				{
					m_executeList.Remove(obj);
				}
			}
			catch (Exception e)
			{
				Bugout.WriteFile(DebugLevels.ProgramDebug, "RemoveFromList  " + e.StackTrace);
				Bugout.CreateException(e);
			}
		}

		/// <summary>
		/// Remove all existing interface objects from the execute list.
		/// </summary>
		public void ClearQueue()
		{
			m_executeList.ClearQueue();
		}

		/// <summary>
		/// Pre-increments the counter; if it overflows past int.MaxValue to a negative number, the
		/// counter restarts at 1, so tag 0 and negative tags are never issued.
		/// </summary>
		private int IncTag()
		{
			if (++m_tagNumber <= 0)
				m_tagNumber = 1;
			return m_tagNumber;
		}
	}
}
