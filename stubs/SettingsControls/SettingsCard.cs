// Stand-in for CommunityToolkit's SettingsCard (CommunityToolkit.WinUI.Controls.SettingsControls).
// It has only what SettingsPage uses: a header and a description on the left, the setting's
// control on the right.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace CommunityToolkit.WinUI.Controls;

/// <summary>One settings row: header and description beside the content control.</summary>
public sealed class SettingsCard : Grid
{
    private readonly TextBlock _header = new() { TextWrapping = TextWrapping.Wrap };
    private readonly TextBlock _description = new() { TextWrapping = TextWrapping.Wrap, Opacity = 0.7 };
    private readonly ContentPresenter _content = new() { VerticalAlignment = VerticalAlignment.Center };

    public SettingsCard()
    {
        Padding = new Thickness(16, 12, 16, 12);
        ColumnSpacing = 12;
        ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var text = new StackPanel { Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
        text.Children.Add(_header);
        text.Children.Add(_description);
        Children.Add(text);
        SetColumn(_content, 1);
        Children.Add(_content);
    }

    /// <summary>The row's title.</summary>
    public object? Header
    {
        get => _header.Text;
        set => _header.Text = value?.ToString() ?? "";
    }

    /// <summary>The line under the title.</summary>
    public object? Description
    {
        get => _description.Text;
        set => _description.Text = value?.ToString() ?? "";
    }

    /// <summary>The control the row sets its value with.</summary>
    public object? Content
    {
        get => _content.Content;
        set => _content.Content = value;
    }
}
