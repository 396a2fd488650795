/*
 * Four WinUI binding converters: two read message content part lists, giving a visibility or plain
 * text, and two map a boolean or a possibly empty value to Visible or Collapsed. Only the boolean
 * one converts back; the others throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Loom.Companion.Core.Protocol;
using Loom.Companion.Core.Presentation;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;

namespace Loom.Companion.Controls;

/// <summary>Message content parts → Visible when they carry text, otherwise
/// Collapsed.</summary>
public sealed class ContentHasTextToVisibilityConverter : IValueConverter
{
    /// <summary>
    /// Any value that is not a content part list, including null, gives Collapsed.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, string language)
        => value is IReadOnlyList<ContentPart> parts && TranscriptPresenter.HasText(parts)
            ? Visibility.Visible
            : Visibility.Collapsed;

    public object ConvertBack(object value, Type targetType, object parameter, string language)
        => throw new NotSupportedException();
}

/// <summary>Content parts → their text, concatenated in order.</summary>
public sealed class ContentToPlainTextConverter : IValueConverter
{
    /// <summary>
    /// Image parts are skipped and text parts are joined with no separator, so "a" and "b" give
    /// "ab".
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, string language)
        => value is IReadOnlyList<ContentPart> parts
            ? string.Concat(parts.OfType<TextContentPart>().Select(part => part.Text))
            : "";

    public object ConvertBack(object value, Type targetType, object parameter, string language)
        => throw new NotSupportedException();
}

/// <summary>Boolean → Visibility (WinUI has no built-in bool converter):
/// "invert" as the converter parameter flips it.</summary>
public sealed class BoolToVisibilityConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, string language)
    {
        // Only a boxed true counts as true; null or a non-bool value counts as false.
        bool visible = value is true;
        // The match ignores case, so "Invert" also flips; any other parameter leaves the value as
        // it is.
        if (parameter is string token && token.Equals("invert", StringComparison.OrdinalIgnoreCase))
            visible = !visible;
        return visible ? Visibility.Visible : Visibility.Collapsed;
    }

    /// <summary>
    /// Any value other than Visible, including null, converts back to false.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, string language)
        => value is Visibility visibility && visibility == Visibility.Visible;
}

/// <summary>Null or an empty string collapses the element; any other value
/// shows it.</summary>
public sealed class NullToVisibilityConverter : IValueConverter
{
    /// <summary>
    /// A whitespace string such as " " is not empty, so it still shows the element.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, string language)
        => value is not null and not string { Length: 0 } ? Visibility.Visible : Visibility.Collapsed;

    public object ConvertBack(object value, Type targetType, object parameter, string language)
        => throw new NotSupportedException();
}
