/*
 * Keeps a collapsible log view in step with a WorkingLogState data context, subscribing to its
 * change notifications while loaded and unsubscribing when unloaded. Each change runs
 * TranscriptPresenter.Describe again to set the title and the expanded state. The automation id
 * marks whether the log is in the planning phase.
 */
using System.ComponentModel;
using Loom.Companion.Core.Presentation;
using Loom.Companion.Core.Transcript;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

namespace Loom.Companion.Controls;

public sealed partial class WorkingLog : UserControl
{
    private WorkingLogState? _log;

    public WorkingLog()
    {
        InitializeComponent();
        // Attaching on Loaded as well covers a log unloaded and loaded again with the same state.
        DataContextChanged += (_, _) => Attach(DataContext as WorkingLogState);
        Loaded += (_, _) => Attach(DataContext as WorkingLogState);
        Unloaded += (_, _) => Detach();
    }

    private void Attach(WorkingLogState? log)
    {
        // The same instance returns early, so DataContextChanged and Loaded firing together add
        // only one handler.
        if (ReferenceEquals(_log, log))
        {
            return;
        }

        Detach();
        _log = log;
        if (_log != null)
        {
            _log.PropertyChanged += OnLogChanged;
            // Set once per attach, so a later Phase change does not update the id.
            AutomationProperties.SetAutomationId(Root, _log.Phase == WorkingLogPhase.Plan ? "PlanningLog" : "SummarizingLog");
        }

        Refresh();
    }

    private void Detach()
    {
        if (_log != null)
        {
            _log.PropertyChanged -= OnLogChanged;
        }

        // Clearing the field lets the next Loaded attach the same state again instead of returning
        // early.
        _log = null;
    }

    private void OnLogChanged(object? sender, PropertyChangedEventArgs e) => Refresh();

    private void Refresh()
    {
        // A null data context leaves the title and expansion as they were.
        if (_log == null)
        {
            return;
        }

        WorkingLogDescriptor descriptor = TranscriptPresenter.Describe(_log);
        TitleText.Text = descriptor.Title;
        Root.IsExpanded = descriptor.Expanded;
    }
}
