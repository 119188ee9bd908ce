using System.Windows;

// Default styles of the lookless controls (ClickableControl, GroupboxHeader) are in Themes/Generic.xaml.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
