/*
 * Static helpers for dashboard user tasks and for sizing dashboard widgets. SetDashboardTask
 * changes a task's visibility by creating a replacement task with the same context and then
 * deleting the old one, or it renames the task in place. CreateDashboardTask has four overloads
 * that all end in the overload taking an IDashboardPage. That overload stamps the name on the
 * page, serializes the page into the task context, creates the task, records the new Guid on the
 * page, and pushes the entity manager update. The destination-folder overloads then call MoveTask
 * with the Guid they got back. GetElementBounds, ConstraintTall and ConstraintWide handle widget
 * geometry on a Canvas.
 */
using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.Dashboard;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Workspace;
using System.Windows;
using System.Windows.Controls;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls;

public static class DashboardHelper
{
	/// <summary>
	/// Returns the replacement task's Guid only when visibility changed and creation succeeded. It
	/// returns Guid.Empty in every other case: unknown taskId, failed creation, a plain rename, or
	/// no change at all. Callers must keep using taskId when the result is Empty.
	/// </summary>
	public static Guid SetDashboardTask(IWorkspace workspace, string newName, bool isPublic, Guid partition, Guid taskId, ILogger logger = null)
	{
		IUserTask userTask = GetUserTask(workspace, taskId);
		if (userTask != null)
		{
			var userTaskHelper = new UserTaskHelper(workspace);
			// An IBOUserTask is treated as the public form. The new task is created before the old
			// one is deleted, so a failed creation returns early and leaves the original in place.
			if (userTask is IBOUserTask && !isPublic)
			{
				if (logger != null)
				{
					logger.TraceDebug("Move '{0}' from public task to private task", new object[1] { newName });
				}
				IUserTask parentTask = userTaskHelper.CreateTask(newName, TaskGuids.Dashboard, userTask.Context, Guid.Empty, isPrivate: true);
				if (parentTask == null)
				{
					return Guid.Empty;
				}
				userTaskHelper.DeleteTask(userTask.Guid);
				return parentTask.Guid;
			}
			if (!(userTask is IBOUserTask) && isPublic)
			{
				if (logger != null)
				{
					logger.TraceDebug("Move '{0}' from private task to public task", new object[1] { newName });
				}
				// A public task needs a partition, so an empty one falls back to the root
				// partition; the private branch above always passes Guid.Empty.
				if (partition == Guid.Empty)
				{
					partition = Guids.RootPartition;
				}
				IUserTask parentTask = userTaskHelper.CreateTask(newName, TaskGuids.Dashboard, userTask.Context, partition, isPrivate: false);
				if (parentTask == null)
				{
					return Guid.Empty;
				}
				userTaskHelper.DeleteTask(userTask.Guid);
				return parentTask.Guid;
			}
			// Reached only when visibility already matches; newName must not be null here because
			// Equals is called on it.
			if (!newName.Equals(userTask.Name))
			{
				if (logger != null)
				{
					logger.TraceDebug("Rename task from '{0}' to '{1}'", new object[2] { userTask.Name, newName });
				}
				userTaskHelper.RenameTask(taskId, newName);
			}
		}
		return Guid.Empty;
	}

	public static IUserTask GetUserTask(IWorkspace workspace, Guid taskId)
	{
		UserTaskHelper userTaskHelper = new UserTaskHelper(workspace);
		return userTaskHelper.GetTask(taskId);
	}

	public static bool MoveTask(IWorkspace workspace, Guid taskId, Guid? destinationFolder)
	{
		bool result = false;
		// Does nothing and returns false when the id is empty, no folder is given, the workspace
		// is null, or no home service is registered. This means an Empty id from a failed create
		// is never moved.
		if (taskId != Guid.Empty && destinationFolder.HasValue && workspace != null)
		{
			IHomeService homeService = ((Lantedor.Workspace.IWorkspace)workspace).Services.Get<IHomeService>();
			if (homeService != null)
			{
				result = homeService.MoveUserTask(taskId, destinationFolder.Value, Guid.Empty);
			}
		}
		return result;
	}

	public static Guid CreateDashboardTask(IWorkspace workspace, string name, bool isPrivate, Guid partition)
	{
		// The workspace must also implement Lantedor.Workspace.IWorkspace or this cast throws. A
		// page that isn't an IDashboardPage comes back null from the as-cast, and the delegate
		// call then returns Guid.Empty.
		IPageService pageService = ((Lantedor.Workspace.IWorkspace)workspace).Services.Get<IPageService>();
		if (pageService != null)
		{
			IDashboardPage dashboardPage = pageService.CreateTask(TaskGuids.Dashboard) as IDashboardPage;
			return CreateDashboardTask(workspace, name, isPrivate, partition, dashboardPage);
		}
		return Guid.Empty;
	}

	public static Guid CreateDashboardTask(IWorkspace workspace, string name, bool isPrivate, Guid partition, Guid? destinationFolder)
	{
		Guid taskId = CreateDashboardTask(workspace, name, isPrivate, partition);
		MoveTask(workspace, taskId, destinationFolder);
		return taskId;
	}

	public static Guid CreateDashboardTask(IWorkspace workspace, string name, bool isPrivate, Guid partition, IDashboardPage dashboardPage, Guid? destinationFolder)
	{
		Guid taskId = CreateDashboardTask(workspace, name, isPrivate, partition, dashboardPage);
		MoveTask(workspace, taskId, destinationFolder);
		return taskId;
	}

	public static Guid CreateDashboardTask(IWorkspace workspace, string name, bool isPrivate, Guid partition, IDashboardPage dashboardPage)
	{
		ISerializationService serializationService = ((Lantedor.Workspace.IWorkspace)workspace).Services.Get<ISerializationService>();
		if (dashboardPage != null && serializationService != null)
		{
			// Only public tasks get the root-partition default; a private task keeps whatever
			// partition was passed, Empty included.
			if (!isPrivate && partition == Guid.Empty)
			{
				partition = Guids.RootPartition;
			}
			// The name is set before serializing so that the stored context carries it.
			dashboardPage.Name = name;
			string context = serializationService.Serialize(dashboardPage);
			UserTaskHelper userTaskHelper = new UserTaskHelper(workspace);
			IUserTask userTask = userTaskHelper.CreateTask(name, TaskGuids.Dashboard, context, partition, isPrivate);
			if (userTask == null)
			{
				return Guid.Empty;
			}
			// UserTask is assigned after Serialize, so the stored context was produced before the
			// page knew its own task Guid.
			dashboardPage.UserTask = userTask.Guid;
			workspace.Proxy.EntityManager.SafeUpdateDS();
			return userTask.Guid;
		}
		return Guid.Empty;
	}

	public static Rect GetElementBounds(FrameworkElement e)
	{
		// An element that has not been laid out has zero actual size and yields Rect.Empty. Left
		// and Top come from the Canvas attached properties, which are NaN when never set.
		if (e.ActualWidth == 0.0 || e.ActualHeight == 0.0)
		{
			return Rect.Empty;
		}
		return new Rect(Canvas.GetLeft(e), Canvas.GetTop(e), e.ActualWidth, e.ActualHeight);
	}

	/// <summary>
	/// Fixed-height widgets always get their current height whatever is asked. Otherwise the value
	/// is clamped: with min 2 and max 6, a request of 8 returns 6 and a request of 1 returns 2.
	/// Sizes are truncated to int.
	/// </summary>
	public static int ConstraintTall(int desiredTall, IWidget widget)
	{
		if (!widget.IsResizableVertically)
		{
			return (int)widget.WidgetSize.Height;
		}
		if (desiredTall < widget.MinWidgetSize.Height)
		{
			return (int)widget.MinWidgetSize.Height;
		}
		if (desiredTall > widget.MaxWidgetSize.Height)
		{
			return (int)widget.MaxWidgetSize.Height;
		}
		return desiredTall;
	}

	/// <summary>
	/// Same rule as ConstraintTall but on width: a request outside [MinWidgetSize.Width,
	/// MaxWidgetSize.Width] is clamped, and a non-resizable widget keeps its current width.
	/// </summary>
	public static int ConstraintWide(int desiredWide, IWidget widget)
	{
		if (!widget.IsResizableHorizontally)
		{
			return (int)widget.WidgetSize.Width;
		}
		if (desiredWide < widget.MinWidgetSize.Width)
		{
			return (int)widget.MinWidgetSize.Width;
		}
		if (desiredWide > widget.MaxWidgetSize.Width)
		{
			return (int)widget.MaxWidgetSize.Width;
		}
		return desiredWide;
	}
}
