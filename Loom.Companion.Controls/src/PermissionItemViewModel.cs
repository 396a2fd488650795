/*
 * Wraps a transcript item with an AnswerCommand that passes answers to an async callback, only
 * while the item's descriptor is still asking.
 */
using System.Windows.Input;
using Loom.Companion.Core.Presentation;
using Loom.Companion.Core.Transcript;

namespace Loom.Companion.Controls;

public sealed class PermissionItemViewModel
{
    private readonly Func<PermissionAnswer, Task> _answer;
    public PermissionItemViewModel(TranscriptItem model, Func<PermissionAnswer, Task> answer)
    {
        Model = model;
        _answer = answer;
        // CanExecute accepts only a PermissionAnswer, so the cast in Execute holds for callers
        // that check it first.
        AnswerCommand = new RelayCommand(parameter => Answer((PermissionAnswer)parameter!), parameter => parameter is PermissionAnswer);
    }
    public TranscriptItem Model { get; }
    public ICommand AnswerCommand { get; }
    private void Answer(PermissionAnswer answer)
    {
        var descriptor = TranscriptPresenter.DescribePermission(Model);
        // The descriptor is recomputed per call; the returned task is not awaited.
        if (descriptor is not null && descriptor.IsAsking) _ = _answer(answer);
    }
}
