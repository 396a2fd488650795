/*
 * Renders one group of tool calls in the transcript. It takes a ToolActivityGroup from DataContext
 * and subscribes to the group, its Calls collection and each call's PropertyChanged, and any
 * change to these ends in Refresh. Refresh asks TranscriptPresenter.Describe whether the group is
 * single: if so, the first call goes to the embedded single row; otherwise the fold shows the
 * header and status chip. Expansion state lives on the group. ApplyDisclosure copies it into the
 * Expander, and the Expander's events copy user changes back.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Loom.Companion.Core.Presentation;
using Loom.Companion.Core.Transcript;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using WinRT;

namespace Loom.Companion.Controls;

/// <summary>
/// One run of tool calls as it lives in the transcript.
///
/// A run of several calls folds under a single header that carries the
/// group's status chip, with each call listed inside the fold. A lone call has
/// nothing to group, so it reuses <see cref="ToolActivityRow"/> as it is, and
/// the fold stays hidden without its automation id.
/// </summary>
public sealed partial class ToolActivityGroupRow : UserControl
{
    public const string GroupFoldAutomationId = "ToolActivityGroupFold";

    /// <summary>
    /// The calls this row has subscribed to. ObserveCalls uses it to avoid subscribing twice, and
    /// Detach uses it to unsubscribe each of them.
    /// </summary>
    private readonly List<ToolActivity> _observedCalls = [];
    private ToolActivityGroup? _group;
    /// <summary>
    /// True only while ApplyDisclosure writes Fold.IsExpanded, so the Expander events raised by
    /// that write are not recorded back onto the group.
    /// </summary>
    private bool _applyingDisclosure;

    public ToolActivityGroupRow()
    {
        InitializeComponent();
        HeaderText.FontFamily = (FontFamily)Application.Current.Resources["CodeFontFamily"];
        // Unloaded detaches and Loaded attaches again, so a row reloaded with the same group
        // resubscribes, because _group is null after Detach.
        DataContextChanged += (_, _) => Attach(DataContext as ToolActivityGroup);
        Loaded += (_, _) => Attach(DataContext as ToolActivityGroup);
        Unloaded += (_, _) => Detach();
    }

    private void Attach(ToolActivityGroup? group)
    {
        // Both DataContextChanged and Loaded can arrive for the same group; returning here keeps
        // handlers from being added twice.
        if (ReferenceEquals(_group, group))
        {
            return;
        }

        // Unhooks the previous group and its calls before hooking the new one.
        Detach();
        _group = group;
        if (_group is not null)
        {
            _group.PropertyChanged += OnGroupChanged;
            _group.Calls.CollectionChanged += OnCallsChanged;
            ObserveCalls();
        }

        // A null group clears the list rather than leaving the previous calls shown.
        CallsList.ItemsSource = _group?.Calls;
        Refresh();
    }

    private void Detach()
    {
        if (_group is not null)
        {
            _group.PropertyChanged -= OnGroupChanged;
            _group.Calls.CollectionChanged -= OnCallsChanged;
        }

        foreach (var call in _observedCalls)
        {
            call.PropertyChanged -= OnCallChanged;
        }

        _observedCalls.Clear();
        _group = null;
    }

    private void ObserveCalls()
    {
        // Only calls not seen yet are hooked; for example, with A and B observed, adding C
        // subscribes C alone.
        foreach (var call in _group!.Calls.Where(call => !_observedCalls.Contains(call)))
        {
            call.PropertyChanged += OnCallChanged;
            _observedCalls.Add(call);
        }
    }

    private void OnGroupChanged(object? sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ToolActivityGroup.IsExpanded))
        {
            ApplyDisclosure();
        }
    }

    private void OnCallsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        // Calls added since the last pass need observing too.
        ObserveCalls();
        Refresh();
    }

    private void OnCallChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A call's own state feeds the group's header and chip; its
        // disclosure does not.
        if (e.PropertyName != nameof(ToolActivity.IsExpanded))
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        // With no group or no calls, the previous display is left as it is.
        if (_group is null || _group.Calls.Count == 0)
        {
            return;
        }

        var descriptor = TranscriptPresenter.Describe(_group);
        if (descriptor.IsSingle)
        {
            SingleRow.DataContext = _group.Calls[0];
            SingleRow.Visibility = Visibility.Visible;
            Fold.Visibility = Visibility.Collapsed;
            // Clearing the id keeps the hidden fold from being found under the group's automation
            // id.
            AutomationProperties.SetAutomationId(Fold, string.Empty);
            return;
        }

        // Unbinding lets the single row detach from the call it showed before.
        SingleRow.DataContext = null;
        SingleRow.Visibility = Visibility.Collapsed;
        Fold.Visibility = Visibility.Visible;
        AutomationProperties.SetAutomationId(Fold, GroupFoldAutomationId);
        HeaderText.Text = descriptor.Header;
        AutomationProperties.SetName(Fold, descriptor.Header);
        ToolActivityRow.ShowStatus(StatusChip, descriptor.Status, descriptor.Tone);
        // Re-syncs the fold with the group's state each time it is shown.
        ApplyDisclosure();
    }

    private void ApplyDisclosure()
    {
        if (_group is null)
        {
            return;
        }

        _applyingDisclosure = true;
        try
        {
            Fold.IsExpanded = _group.IsExpanded;
        }
        finally
        {
            _applyingDisclosure = false;
        }
    }

    private void OnFoldExpanding(Expander sender, ExpanderExpandingEventArgs args)
        => RecordDisclosure(true);

    private void OnFoldCollapsed(Expander sender, ExpanderCollapsedEventArgs args)
        => RecordDisclosure(false);

    private void RecordDisclosure(bool expanded)
    {
        // Writes caused by ApplyDisclosure, or events arriving after Detach, leave the group
        // untouched.
        if (_applyingDisclosure || _group is null)
        {
            return;
        }

        _group.IsExpanded = expanded;
    }
}
