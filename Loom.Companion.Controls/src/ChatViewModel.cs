using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Loom.Companion.Core.Presentation;
using Loom.Companion.Core.Transcript;

namespace Loom.Companion.Controls;

/// <summary>The chat's item container, as a view model: this collection mirrors
/// the transcript model by diff — add/insert, replace, remove, move — and
/// rebuilds only on a reset.</summary>
public sealed class ChatViewModel
{
    private readonly TranscriptModel _model;
    private readonly Func<PermissionAnswer, Task> _answerPermission;
    private readonly Func<string, Task> _resend;
    private readonly Action<string> _dismissVerdict;

    /// <summary>Transcript items, shared by reference; permission items and
    /// banners are wrapped in their per-item view models
    /// (`PermissionItemViewModel` / `BannerItemViewModel`).</summary>
    public ObservableCollection<object> Items { get; } = [];

    /// <summary>The model's verdict notices as view models, rebuilt whenever
    /// the model's list changes.</summary>
    public ObservableCollection<VerdictNoticeViewModel> VerdictNotices { get; } = [];

    public ChatViewModel(TranscriptModel model,
                         Func<PermissionAnswer, Task> answerPermission,
                         Func<string, Task> resend,
                         Action<string> dismissVerdict)
    {
        _model = model;
        _answerPermission = answerPermission;
        _resend = resend;
        _dismissVerdict = dismissVerdict;

        // Created before the initial projection, because every banner view model captures this
        // command when it is built.
        RetryCommand = new RelayCommand(_ => Retry());
        foreach (TranscriptItem item in _model.Items)
            Items.Add(Project(item));
        // Subscribes only after the initial copy, so each model index maps one-to-one to an index
        // in Items from here on.
        _model.Items.CollectionChanged += OnModelItemsChanged;

        RebuildVerdictNotices();
        _model.VerdictNotices.CollectionChanged +=
            (_, _) => RebuildVerdictNotices();
    }

    /// <summary>Re-sends the last user prompt (the banner's Retry).</summary>
    public ICommand RetryCommand { get; }

    /// <summary>Model item → on-screen item: a permission item gets its own view
    /// model, a banner gets one that carries `RetryCommand`, everything else is
    /// shared by reference.</summary>
    private object Project(TranscriptItem item)
        => item switch
        {
            _ when TranscriptPresenter.KindOf(item) == TranscriptItemKind.Permission
                => new PermissionItemViewModel(item, _answerPermission),
            BannerItem banner => new BannerItemViewModel(banner, RetryCommand),
            _ => item,
        };

    private void OnModelItemsChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
                // Inserts at the model's own starting index rather than appending, so items added
                // mid-list keep positions aligned; several new items land consecutively.
                for (int i = 0; i < e.NewItems!.Count; i++)
                    Items.Insert(e.NewStartingIndex + i, Project((TranscriptItem)e.NewItems[i]!));
                break;
            case NotifyCollectionChangedAction.Replace:
                // Re-projects rather than copying, so a replaced permission or banner item gets a
                // fresh wrapper bound to the new model item.
                Items[e.NewStartingIndex] = Project((TranscriptItem)e.NewItems![0]!);
                break;
            case NotifyCollectionChangedAction.Remove:
                // Removes a single item at the old index; a multi-item remove would leave Items
                // longer than the model.
                Items.RemoveAt(e.OldStartingIndex);
                break;
            case NotifyCollectionChangedAction.Move:
                Items.Move(e.OldStartingIndex, e.NewStartingIndex);
                break;
            case NotifyCollectionChangedAction.Reset:
                // A reset carries no item list, so the whole collection is re-projected from the
                // model's current contents.
                Items.Clear();
                foreach (TranscriptItem item in _model.Items)
                    Items.Add(Project(item));
                break;
        }
    }

    private void RebuildVerdictNotices()
    {
        // Rebuilt wholesale on any change, so each notice gets a new view model and none survive
        // from the previous list.
        VerdictNotices.Clear();
        foreach (VerdictNotice notice in _model.VerdictNotices)
            VerdictNotices.Add(new VerdictNoticeViewModel(notice, _dismissVerdict));
    }

    /// <summary>Resend the last user prompt into the same chat — the banner's
    /// Retry. No-op when nothing textual has been sent yet.</summary>
    private void Retry()
    {
        // Takes the newest user message and only its first text part; an image-only or empty
        // prompt yields null and nothing is sent.
        string? last = _model.Items.OfType<UserMessageItem>().LastOrDefault()?
            .Content.OfType<Loom.Companion.Core.Protocol.TextContentPart>()
            .FirstOrDefault()?.Text;
        if (!string.IsNullOrWhiteSpace(last))
            _ = _resend(last);
    }
}
