/*
 * Runs registered ThreadProcessBase jobs on one background thread. Start launches the thread,
 * which waits 20 seconds and then, about once a second, walks Processes: a process whose
 * ElapsedTime has reached its Interval does its work and is reset, and any other has 1000 added.
 * Stop clears IsRunning, which the loop checks before each pass.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Threads.Processes;

namespace BridaNix.HelperClasses.Threads
{
	/// <summary>
	/// Description of CommonThread.
	/// </summary>
	public class CommonThread
	{
		private Thread t;
		public List<ThreadProcessBase> Processes = new List<ThreadProcessBase>();
		
		private bool IsRunning;
		
		public void Start()
		{
			IsRunning = true;
			
			t = new Thread(ThreadFunction);
			t.Name = "CommonActivitiesThread";
			t.IsBackground = true;
			t.Start();
		}
		
		private void ThreadFunction()
		{
			Thread.Sleep(20 * 1000); // 20 seconds
			
			while (true)
			{
				if (IsRunning == false)
					break;
				
				try
				{
					// The try wraps the whole pass, so an exception ends that pass and later
					// processes wait for the next second. The error is reported and the loop
					// continues.
					foreach (ThreadProcessBase process in Processes)
					{
						if (process.ElapsedTime >= process.Interval)
						{
							// It's time for the process to work
							process.DoWork();
							process.ResetElapsedTime();
						}
						else
							process.ElapsedTime += 1000;
					}
				}
				catch (ThreadAbortException)
				{
				}
				catch (Exception ex)
				{
					ProblemHandler.ReportProblem(ex, "There was a problem with the common process thread", true, false);
				}
				
				Thread.Sleep(1000); // 1 second
			}
		}
		
		public void Stop()
		{
			IsRunning = false;
			t = null;
		}
	}
}
