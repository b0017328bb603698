/*
 * Looks for other running instances of a process after a delay and dumps and/or kills them.
 * DelayedCheckForDuplicate waits on a token from the shared CancellationTokenSource. It then lists
 * processes by name, skips the permitted PID and reads each other process's command line through
 * WMI. A process whose command line contains the given substring is handled according to the
 * action flags. Disposing the cleaner cancels any pending wait.
 */
using Lantedor.Configuration;
using Lantedor.Configuration.Settings.Sections;
using Lantedor.Diagnostics.Dump;
using Lantedor.Diagnostics.Logging;
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;

#nullable disable
namespace Lantedor.Archiver.Common.Utilities;

public class ProcessInstanceCleaner : Disposable
{
    private CancellationTokenSource CancellationTokenSource { get; }

    private ILogger Logger { get; }

    public ProcessInstanceCleaner(string friendlyName)
    {
      this.Logger = GlobalLogManager.CreateInstanceLogger(this, friendlyName);
      this.CancellationTokenSource = new CancellationTokenSource();
    }

    protected override void OnDispose()
    {
      // Cancel runs before Dispose so any pending Task.Delay ends in TaskCanceledException and the
      // check returns without scanning; cancelling a disposed source would throw.
      this.CancellationTokenSource.Cancel();
      this.Logger.Dispose();
      this.CancellationTokenSource.Dispose();
      base.OnDispose();
    }

    /// <summary>
    /// Being async void, the method returns to the caller at the first await and nobody can observe
    /// its exceptions, so the outer catch logs anything unexpected.
    /// </summary>
    public async void DelayedCheckForDuplicate(
      string processName,
      string processArgumentsSubstring,
      int validProcessId,
      ProcessCleanerActions actions,
      TimeSpan delay)
    {
      CancellationToken token = this.CancellationTokenSource.Token;
      try
      {
        EnabledLogger? info = this.Logger.Info;
        if (info != null)
          info.Value.Trace(string.Format("Will be checking for duplicate of {0} with arguments:{1} in {2} seconds. ValidProcessId:{3} Actions: {4}", processName, processArgumentsSubstring, delay.TotalSeconds, validProcessId, actions.ToString()));
        try
        {
          // Cancellation during the wait ends the check quietly; with TimeSpan.Zero the check runs
          // without waiting.
          await Task.Delay(delay, token);
        }
        catch (TaskCanceledException ex)
        {
          return;
        }
        EnabledLogger? checkingInfo = this.Logger.Info;
        if (checkingInfo != null)
          checkingInfo.Value.Trace("Checking for duplicate of " + processName + " with arguments:" + processArgumentsSubstring);
        // The list includes the permitted process itself, which the PID test skips.
        foreach (Process process in Process.GetProcessesByName(processName))
        {
          if (process.Id != validProcessId)
          {
            string processCommandLineArguments = null;
            try
            {
              // If this throws, for example because the process exited meanwhile, the arguments
              // stay null, and the process is then handled only when no substring was given.
              processCommandLineArguments = ProcessInstanceCleaner.GetProcessCommandLineArguments(process.Id);
            }
            catch (Exception ex)
            {
              EnabledLogger? warning = this.Logger.Warning;
              if (warning != null)
                warning.Value.Trace(ex, string.Format("Failed to get command line arguments of {0} with PID {1}", processName, process.Id));
            }
            // With a null or empty substring every other same-name process matches. Otherwise the
            // match is case-insensitive, e.g. "-role A" matches "svc.exe -ROLE a -x".
            if (string.IsNullOrEmpty(processArgumentsSubstring) || processCommandLineArguments != null && processCommandLineArguments.Contains(processArgumentsSubstring, StringComparison.InvariantCultureIgnoreCase))
            {
              EnabledLogger? warning = this.Logger.Warning;
              if (warning != null)
                warning.Value.Trace(string.Format("Another identical instance of {0} appears to be running. Taking actions: {1} on PID {2}", processName, actions.ToString(), process.Id));
              // The dump step comes before the kill step, so when both flags are set the dump
              // captures the process while it still runs.
              if (actions.HasFlag(ProcessCleanerActions.Dump))
              {
                try
                {
                  GlobalConfigurationManager.GetConfigurationSection<ErrorHandlingSection>("GeneralSettings");
                  // If the dump call returns null, the path in the log message is null.
                  string outputFileOrFolder = MemoryDumpManager.DefaultManager.CreateManualDump(process, string.Empty)?.OutputFileOrFolder;
                  EnabledLogger? error = this.Logger.Error;
                  if (error != null)
                    error.Value.Trace(string.Format("A duplicate instance of {0} has been found with PID {1}. A memory dump was saved to {2}", processName, process.Id, outputFileOrFolder));
                }
                catch (Exception ex)
                {
                  EnabledLogger? dumpWarning = this.Logger.Warning;
                  if (dumpWarning != null)
                    dumpWarning.Value.Trace(ex, string.Format("Failed to create memory dump of {0} with PID {1}", processName, process.Id));
                }
              }
              if (actions.HasFlag(ProcessCleanerActions.Kill))
              {
                try
                {
                  EnabledLogger? error = this.Logger.Error;
                  if (error != null)
                    error.Value.Trace(string.Format("A duplicate instance of {0} has been found with PID {1}. That process will be terminated.", processName, process.Id));
                  // A failed kill, for example on an already exited process, is logged and the
                  // loop moves on to the next process.
                  process.Kill();
                }
                catch (Exception ex)
                {
                  EnabledLogger? error = this.Logger.Error;
                  if (error != null)
                    error.Value.Trace(ex, string.Format("Attempt to terminate process with PID {0} failed", process.Id));
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        EnabledLogger? warning = this.Logger.Warning;
        if (warning == null)
          return;
        warning.Value.Trace(ex, "Unexpected error in DelayedCheckForDuplicate");
      }
    }

    private static string GetProcessCommandLineArguments(int processId)
    {
      // The query selects one PID. First throws if the process is gone, and CommandLine can be
      // null; both outcomes reach the caller's handling at the call site.
      using (ManagementObjectSearcher objectSearcher = new ManagementObjectSearcher(string.Format("SELECT CommandLine FROM Win32_Process WHERE ProcessId = {0}", (object) processId)))
        return objectSearcher.Get().Cast<ManagementObject>().First<ManagementObject>()["CommandLine"] as string;
    }

    /// <summary>
    /// Runs only when the current process name contains the target. It passes its own PID as the
    /// permitted one, so every other matching instance is dumped and killed without delay.
    /// </summary>
    [DebugMethod]
    private void ProcessCleaner_ManualCheck(string target, string arguments)
    {
      if (!Process.GetCurrentProcess().ProcessName.Contains(target, StringComparison.InvariantCultureIgnoreCase))
        return;
      this.DelayedCheckForDuplicate(Process.GetCurrentProcess().ProcessName, arguments, Process.GetCurrentProcess().Id, ProcessCleanerActions.Dump | ProcessCleanerActions.Kill, TimeSpan.Zero);
    }
}
