using Microsoft.UI.Xaml;

namespace Loom.Companion.Controls;

/// <summary>The styles and fonts the controls look up in the application's resources.</summary>
public sealed partial class LoomResources : ResourceDictionary
{
    public LoomResources()
    {
        InitializeComponent();
    }
}
