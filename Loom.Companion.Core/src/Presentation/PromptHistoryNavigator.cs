namespace Loom.Companion.Core.Presentation;

/// <summary>
/// Readline-style prompt-history navigation. Up recalls earlier sent prompts (newest first is Up
/// from the pristine box); Down walks forward and, past the newest entry, restores the draft that
/// was in the box when prev arrow was first pressed. State lives until SetEntries (sent history
/// changed under us — re-sync) — editing the recalled text in place doesn't reset the cursor
/// up/down keep walking whatever's in the box. Pure logic; the dock owns the box wiring.
/// </summary>
public sealed class PromptHistoryNavigator
{
    private IReadOnlyList<string> _entries = [];
    private int _index = -1;
    private string? _stashedDraft;

    public void SetEntries(IReadOnlyList<string> entries)
    {
        _entries = entries;
        _index = -1;
        _stashedDraft = null;
    }

    /// <summary>prev sent prompt (oldest entry doesn't wrap); null = nowhere to go / no history.</summary>
    public string? Up(string draft)
    {
        // Index 0 is the oldest entry, so Up stops there instead of wrapping; an empty history
        // never starts navigating.
        if (_entries.Count == 0 || _index == 0) return null;
        // The first Up from a pristine box stashes the draft and jumps to the newest entry, Count
        // - 1.
        if (_index == -1) { _stashedDraft = draft; _index = _entries.Count - 1; }
        else _index--;
        return _entries[_index];
    }

    /// <summary>next sent prompt, or null when not navigating. Past the newest entry you get the
    /// stashed draft back (readline's "restore what you were typing").</summary>
    public string? Down()
    {
        if (_index == -1) return null;
        // Walks toward the newest entry while one remains; the last one falls through to leave
        // navigation.
        if (_index < _entries.Count - 1) return _entries[++_index];
        _index = -1;
        // Leaving navigation hands back the stashed draft, or an empty string when none was
        // stashed.
        return _stashedDraft ?? "";
    }
}
