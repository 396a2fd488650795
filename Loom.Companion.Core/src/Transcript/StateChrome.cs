/*
 * Declares the base record for transcript entries, a user-message entry holding content parts, and
 * a base class that tells bindings when a property changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Loom.Companion.Core.Transcript;

public abstract record TranscriptItem;

public sealed record UserMessageItem(IReadOnlyList<Protocol.ContentPart> Content) : TranscriptItem;

public abstract class BindableObject : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Returns false and raises nothing when the default equality comparer finds the values equal;
    /// otherwise it assigns the value and raises the event. The compiler fills in the caller's
    /// property name.
    /// </summary>
    protected bool SetField<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value))
        {
            return false;
        }

        field = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        return true;
    }

    protected void RaisePropertyChanged([CallerMemberName] string? propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
