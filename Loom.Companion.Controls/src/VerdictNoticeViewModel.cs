/*
 * Wraps a VerdictNotice for display as a banner, building a BannerItem tagged "verdict" from its
 * message and a command that passes the notice's component to the supplied dismiss callback.
 */
using System.Windows.Input;
using Loom.Companion.Core.Transcript;

namespace Loom.Companion.Controls;

public sealed class VerdictNoticeViewModel
{
    public VerdictNoticeViewModel(VerdictNotice notice, Action<string> dismiss)
    {
        Notice = notice;
        Model = new BannerItem("verdict", notice.Message);
        DismissCommand = new RelayCommand(_ => dismiss(notice.Component));
    }

    public VerdictNotice Notice { get; }

    public BannerItem Model { get; }

    public ICommand DismissCommand { get; }
}
