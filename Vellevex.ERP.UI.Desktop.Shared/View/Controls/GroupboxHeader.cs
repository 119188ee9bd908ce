/*
 * A templated content control for group box headers that carries an icon geometry, a title string
 * and a separate actions slot alongside its regular content, all drawn by a theme style looked up
 * under its own type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace Vellevex.ERP.UI.Desktop.Shared.View.Controls
{
    public class GroupboxHeader : ContentControl
    {
        /// <summary>
        /// Defaults to Geometry.Empty rather than null, so a template drawing it gets an empty
        /// shape when no icon is set.
        /// </summary>
        public static readonly DependencyProperty IconGeometryProperty = DependencyProperty.Register(
            nameof(IconGeometry), typeof(Geometry), typeof(GroupboxHeader), new PropertyMetadata(Geometry.Empty));
        public Geometry IconGeometry
        {
            get { return (Geometry)GetValue(IconGeometryProperty); }
            set { SetValue(IconGeometryProperty, value); }
        }
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(string), typeof(GroupboxHeader), new PropertyMetadata(string.Empty));
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Takes any object, such as a panel of buttons, shown apart from the main content.
        /// </summary>
        public static readonly DependencyProperty ActionsContentProperty = DependencyProperty.Register(
            nameof(ActionsContent), typeof(object), typeof(GroupboxHeader), new PropertyMetadata(default(object)));

        public object ActionsContent
        {
            get { return GetValue(ActionsContentProperty); }
            set { SetValue(ActionsContentProperty, value); }
        }



        static GroupboxHeader()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(GroupboxHeader), new FrameworkPropertyMetadata(typeof(GroupboxHeader)));
        }
    }
}
