/*
 * Picks the DataTemplate for each transcript entry. Permission and banner view models are first
 * unwrapped to their models, and plain TranscriptItem entries are used directly.
 * TranscriptPresenter.KindOf then classifies the model, and the template property of that kind is
 * returned.
 */
using Loom.Companion.Core.Presentation;
using Loom.Companion.Core.Protocol;
using Loom.Companion.Core.Transcript;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace Loom.Companion.Controls;

/// <summary>Selects the presentation template for one transcript entry.</summary>
public class TranscriptItemTemplateSelector : DataTemplateSelector
{
    public DataTemplate? UserMessage { get; set; }
    public DataTemplate? Narration { get; set; }
    public DataTemplate? Summary { get; set; }
    public DataTemplate? PlanCard { get; set; }
    public DataTemplate? WorkingLog { get; set; }
    public DataTemplate? Banner { get; set; }
    public DataTemplate? Permission { get; set; }

    protected override DataTemplate? SelectTemplateCore(object item)
    {
        // Any other item type gives a null model and no template.
        var model = item switch
        {
            PermissionItemViewModel vm => vm.Model,
            BannerItemViewModel banner => banner.Model,
            TranscriptItem transcriptItem => transcriptItem,
            _ => null,
        };
        if (model is null)
        {
            return null;
        }

        // A kind not listed, or a template property left unset, returns null.
        return TranscriptPresenter.KindOf(model) switch
        {
            TranscriptItemKind.UserMessage => UserMessage,
            TranscriptItemKind.Summary => Summary,
            TranscriptItemKind.Narration => Narration,
            TranscriptItemKind.PlanCard => PlanCard,
            TranscriptItemKind.WorkingLog => WorkingLog,
            TranscriptItemKind.Banner => Banner,
            TranscriptItemKind.Permission => Permission,
            _ => null,
        };
    }

    /// <summary>
    /// The container overload forwards to the single-argument one, so both routes choose the same
    /// template.
    /// </summary>
    protected override DataTemplate? SelectTemplateCore(object item, DependencyObject container)
        => SelectTemplateCore(item);
}
