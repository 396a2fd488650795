using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.Json;
using Loom.Companion.Core.Presentation;
using Loom.Companion.Core.Protocol;
using Loom.Companion.Core.Transcript;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using WinRT;

namespace Loom.Companion.Controls;

/// <summary>
/// One tool invocation as it lives in the transcript, fold header included.
///
/// The row binds a <see cref="ToolActivity"/> directly. The header shows the
/// tool's name and a status chip; the body shows the call's arguments and,
/// once it has arrived, its result. The fold's open state is kept on the call
/// itself, so it survives the row being rebuilt.
/// </summary>
public sealed partial class ToolActivityRow : UserControl
{
    private static readonly JsonSerializerOptions IndentedJson = new() { WriteIndented = true };

    private ToolActivity? _tool;
    private bool _applyingDisclosure;

    public ToolActivityRow()
    {
        InitializeComponent();
        // As in the group row, attaching on Loaded as well covers a row unloaded and reloaded
        // with the same call.
        DataContextChanged += (_, _) => Attach(DataContext as ToolActivity);
        Loaded += (_, _) => Attach(DataContext as ToolActivity);
        Unloaded += (_, _) => Detach();
    }

    private void Attach(ToolActivity? tool)
    {
        if (ReferenceEquals(_tool, tool))
        {
            return;
        }

        Detach();
        _tool = tool;
        if (_tool is not null)
        {
            _tool.PropertyChanged += OnToolChanged;
        }

        Refresh();
    }

    private void Detach()
    {
        if (_tool is not null)
        {
            _tool.PropertyChanged -= OnToolChanged;
        }

        _tool = null;
    }

    private void OnToolChanged(object? sender, PropertyChangedEventArgs e)
    {
        // A disclosure change only moves the fold; every other change rebuilds the body.
        if (e.PropertyName == nameof(ToolActivity.IsExpanded))
        {
            ApplyDisclosure();
        }
        else
        {
            Refresh();
        }
    }

    private void Refresh()
    {
        if (_tool is null)
        {
            return;
        }

        var descriptor = TranscriptPresenter.Describe(_tool);
        NameText.Text = descriptor.Name;
        // Set on every refresh rather than once in the constructor, so the resource is read each
        // time the row redraws.
        NameText.FontFamily = (FontFamily)Application.Current.Resources["CodeFontFamily"];
        ShowStatus(StatusChip, descriptor.Status, descriptor.Tone);
        ApplyDisclosure();

        // The body is rebuilt from scratch each refresh, so nothing from an earlier state of the
        // call lingers.
        BodyPanel.Children.Clear();
        AddArguments();
        AddResult(descriptor);
    }

    /// <summary>
    /// Sets a status chip's text and picks its style from the tone. Shared with
    /// <see cref="ToolActivityGroupRow"/>, whose fold header carries the same
    /// chip for the group.
    /// </summary>
    internal static void ShowStatus(TextBlock chip, string status, ToolStatusTone tone)
    {
        chip.Text = status;
        // Running gets its own style and every other tone shares the neutral one.
        chip.Style = (Style)Application.Current.Resources[
            tone == ToolStatusTone.Running ? "ToolStatusRunningStyle" : "ToolStatusNeutralStyle"];
    }

    private void ApplyDisclosure()
    {
        if (_tool is null)
        {
            return;
        }

        // Setting IsExpanded raises the fold's events; the flag keeps RecordDisclosure from
        // writing the value back onto the call.
        _applyingDisclosure = true;
        try
        {
            Fold.IsExpanded = _tool.IsExpanded;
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
        if (_applyingDisclosure || _tool is null)
        {
            return;
        }

        _tool.IsExpanded = expanded;
    }

    private void AddArguments()
    {
        if (_tool is null)
        {
            return;
        }

        // Only a string-valued "code" counts; a missing property, a non-string value or arguments
        // that are not a JSON object fall through to the JSON view.
        var code = ExtractString(_tool.ArgumentsJson, "code");
        if (code is not null)
        {
            // A call that carries code shows that code, not the raw arguments.
            BodyPanel.Children.Add(new CodeBlock
            {
                CodeLanguage = "python",
                Label = _tool.Name,
                Code = code,
                MaxCodeHeight = 320,
            });
            return;
        }

        // Other arguments show as indented JSON. Empty arguments add nothing:
        // a card that is entirely its header already says the call had none.
        if (!string.IsNullOrWhiteSpace(_tool.ArgumentsJson) && _tool.ArgumentsJson != "{}")
        {
            BodyPanel.Children.Add(ResultSurface(Prettify(_tool.ArgumentsJson)));
        }
    }

    private void AddResult(ToolActivityDescriptor descriptor)
    {
        if (_tool is null)
        {
            return;
        }

        // Output-block rendering wins over both parts and the raw result.
        if (descriptor.ResultAsOutputBlock)
        {
            // Output reads and copies like output, under the output header,
            // not in a framed result surface.
            AddOutputBlocks();
            return;
        }

        if (_tool.Content.Count > 0)
        {
            // A result that carries parts such as a chart or an attachment is
            // rendered as parts.
            BodyPanel.Children.Add(new ContentPartsPresenter { Parts = _tool.Content });
            return;
        }

        var result = _tool.ResultJson;
        if (!string.IsNullOrWhiteSpace(result))
        {
            BodyPanel.Children.Add(ResultSurface(UnwrapResult(result)));
        }
    }

    /// <summary>
    /// Renders a result as output blocks: each run of non-text parts flows
    /// through one ContentPartsPresenter, and each text part becomes its own
    /// plain output block. Without parts, the unwrapped result is one block.
    /// </summary>
    private void AddOutputBlocks()
    {
        // The null-forgiving operator relies on AddResult having checked _tool before calling
        // here.
        if (_tool!.Content.Count > 0)
        {
            var rich = new List<ContentPart>();
            foreach (var part in _tool.Content)
            {
                if (part is TextContentPart text)
                {
                    // Flushing before each text part keeps the parts in their original order.
                    // Parts: chart, chart, text, chart gives one presenter holding two charts, one
                    // output block, then one presenter holding one chart.
                    FlushRich(rich);
                    BodyPanel.Children.Add(OutputBlock(text.Text));
                }
                else
                {
                    rich.Add(part);
                }
            }
            // A trailing run of non-text parts still needs its own presenter.
            FlushRich(rich);
        }
        else if (!string.IsNullOrWhiteSpace(_tool.ResultJson))
        {
            BodyPanel.Children.Add(OutputBlock(UnwrapResult(_tool.ResultJson)));
        }
    }

    private void FlushRich(List<ContentPart> rich)
    {
        if (rich.Count > 0)
        {
            // The run is copied before it is cleared, because the same list is reused for the next
            // run.
            BodyPanel.Children.Add(new ContentPartsPresenter { Parts = rich.ToList() });
            rich.Clear();
        }
    }

    private static CodeBlock OutputBlock(string text) => new()
    {
        Header = UserMessages.Current.ToolOutputHeader,
        CodeLanguage = "text",
        Code = text,
        MaxCodeHeight = 320,
    };

    private static Border ResultSurface(string text)
    {
        var surface = new Border
        {
            Style = (Style)Application.Current.Resources["ToolResultSurfaceStyle"],
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(6),
            Padding = new Thickness(12, 10, 12, 10),
        };
        surface.Child = new TextBlock
        {
            Text = text,
            // Wrapped rather than scrolled sideways, so long lines stay within
            // the column.
            TextWrapping = TextWrapping.Wrap,
            IsTextSelectionEnabled = true,
            FontFamily = (FontFamily)Application.Current.Resources["CodeFontFamily"],
            FontSize = 12.5,
            Style = (Style)Application.Current.Resources["ToolResultTextStyle"],
        };
        return surface;
    }

    /// <summary>The arguments arrive as raw JSON; pull one string property out of them.</summary>
    private static string? ExtractString(string json, string property)
    {
        try
        {
            using var document = JsonDocument.Parse(json);
            return document.RootElement.ValueKind == JsonValueKind.Object
                && document.RootElement.TryGetProperty(property, out var value)
                && value.ValueKind == JsonValueKind.String
                    ? value.GetString()
                    : null;
        }
        catch (JsonException)
        {
            // Not JSON at all (a truncated argument buffer, plain text for a
            // tool that takes one) — there is no property to pull out of it.
            return null;
        }
    }

    /// <summary>A result arrives as the JSON encoding of its content; a String payload is meant to read as the text itself.</summary>
    private static string UnwrapResult(string json)
    {
        try
        {
            using var document = JsonDocument.Parse(json);
            // A JSON string decodes to its text: "\"done\"" shows as done. Objects and arrays are
            // indented, and a JSON null string becomes empty.
            return document.RootElement.ValueKind == JsonValueKind.String
                ? document.RootElement.GetString() ?? ""
                : Prettify(json);
        }
        catch (JsonException)
        {
            // Not valid JSON — show it as it arrived.
            return json;
        }
    }

    private static string Prettify(string json)
    {
        try
        {
            using var document = JsonDocument.Parse(json);
            // Parsing and re-serializing re-indents the JSON; input that fails to parse is
            // returned unchanged.
            return JsonSerializer.Serialize(document.RootElement, IndentedJson);
        }
        catch (JsonException)
        {
            return json;
        }
    }
}
