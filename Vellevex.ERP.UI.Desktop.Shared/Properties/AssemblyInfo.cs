using System.Windows;

// Default styles of the lookless controls (ClickableControl, ColorPickerPopup, GroupboxHeader) are in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
