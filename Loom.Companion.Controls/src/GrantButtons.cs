using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

using Loom.Companion.Core.Permissions;

namespace Loom.Companion.Controls;

/// <summary>
/// The grant buttons of a permission prompt. There is one button per grant, in the
/// prompt's order, and the first one gets the accent style.
/// </summary>
public static class GrantButtons
{
    /// Automation id shape: prefix + grant id with its dots as underscores.
    public static string AutomationId(string prefix, string grantId)
        => prefix + grantId.Replace('.', '_');

    /// <summary>
    /// Clears the host first, so a repeated render replaces the buttons instead of adding to them.
    /// Every answer is computed when the button is built, not when it is clicked.
    /// </summary>
    public static void Render(Panel host, PermissionPrompt prompt, string automationPrefix,
        System.Action<GrantAnswer> answer)
    {
        host.Children.Clear();
        foreach (var grant in prompt.Grants)
        {
            var button = new Button { Content = grant.Name, MinWidth = 96 };
            // The accent goes only to the first button, detected by an empty host. If the app
            // resources lack the style, the first button keeps the default look.
            if (host.Children.Count == 0 && Application.Current?.Resources.TryGetValue(
                "AccentButtonStyle", out var style) == true && style is Microsoft.UI.Xaml.Style accentStyle)
                button.Style = accentStyle;
            // For example, prefix "Grant_" with grant id "fs.read" gives "Grant_fs_read". Two
            // grant ids that differ only by '.' versus '_' produce the same id.
            AutomationProperties.SetAutomationId(button, AutomationId(automationPrefix, grant.Id));
            var choice = prompt.Answer(grant);
            button.Click += (_, _) => answer(choice);
            host.Children.Add(button);
        }
    }
}
