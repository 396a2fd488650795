/*
 * Hosts a user control whose constructor only loads its XAML-defined markup.
 */
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;

namespace Loom.Companion.Controls;

public sealed partial class FinalizerSummary : UserControl
{
    public FinalizerSummary()
    {
        InitializeComponent();
    }
}
