using System;
using System.Threading.Tasks;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;

namespace Loom.Companion.Controls;

/// <summary>
/// An inline image carried as base64 data. It decodes through <see cref="Base64Bitmap"/>.
/// The enlarge button decodes the image again and shows it in a dialog.
/// </summary>
public sealed partial class EmbeddedImage : UserControl
{
    /// <summary>
    /// Any change to the data, including the first assignment, starts a new decode. Each decode
    /// of the current data replaces the image source again.
    /// </summary>
    public static readonly DependencyProperty Base64DataProperty = DependencyProperty.Register(
        nameof(Base64Data), typeof(string), typeof(EmbeddedImage),
        new PropertyMetadata(null, OnSourceChanged));

    public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
        nameof(Caption), typeof(string), typeof(EmbeddedImage),
        new PropertyMetadata("Rendered preview", OnCaptionChanged));

    public EmbeddedImage()
    {
        InitializeComponent();
        // The control decodes again on Loaded, so a control reloaded into the tree gets its image
        // back. The call is not awaited; a decode whose data has since changed is dropped.
        Loaded += (_, _) => LoadAsync();
    }

    public string? Base64Data
    {
        get => (string?)GetValue(Base64DataProperty);
        set => SetValue(Base64DataProperty, value);
    }

    public string? Caption
    {
        get => (string?)GetValue(CaptionProperty);
        set => SetValue(CaptionProperty, value);
    }

    static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((EmbeddedImage)d).LoadAsync();

    static void OnCaptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((EmbeddedImage)d).CaptionText.Text = e.NewValue as string ?? "";

    async Task LoadAsync()
    {
        var data = Base64Data;
        var bitmap = await Base64Bitmap.DecodeAsync(data);
        // The data may have changed while this decode ran; the newer decode sets the image.
        if (data != Base64Data) return;
        ImageHost.Source = bitmap;
        // The caption's visibility is checked only after a decode. A caption set later keeps the
        // visibility it had before.
        CaptionText.Visibility = string.IsNullOrEmpty(CaptionText.Text) ? Visibility.Collapsed : Visibility.Visible;
    }

    async void OnEnlargeClicked(object sender, RoutedEventArgs e)
    {
        // This decodes again rather than reusing the inline bitmap. When there is no data or the
        // control is not in a tree, nothing opens.
        var big = await Base64Bitmap.DecodeAsync(Base64Data);
        if (big is null || XamlRoot is null) return;
        var dialog = new ContentDialog
        {
            XamlRoot = XamlRoot,
            CloseButtonText = "Close",
            Content = new Microsoft.UI.Xaml.Controls.Image
            {
                Source = big, Stretch = Microsoft.UI.Xaml.Media.Stretch.Uniform, MaxHeight = 640
            }
        };
        await dialog.ShowAsync();
    }
}
