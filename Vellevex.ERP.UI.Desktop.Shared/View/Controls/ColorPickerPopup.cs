/*
 * A templated color chooser: a template button toggles IsDropDownOpen, and a HandyControl
 * ColorPicker inside the template commits or discards the choice. SelectedHexColor holds the
 * committed color and SelectedBrush the working one. Changing the hex rebuilds the brush through
 * its change callback, confirming writes the brush back as hex, and cancelling rebuilds the brush
 * from the hex. Title and TitlePlacement changes and template application all call PlaceTitle,
 * which shifts the open button down when a title sits above it.
 */
using HandyControl.Data;
using Microsoft.Win32;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Vellevex.ERP.UI.Desktop.Shared.Extensions;

namespace Vellevex.ERP.UI.Desktop.Shared.View.Controls
{
    public class ColorPickerPopup : Control
    {
        /// <summary>
        /// The callback re-places the title when it changes; before the template is applied
        /// PlaceTitle does nothing, and OnApplyTemplate catches up.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(string), typeof(ColorPickerPopup), new PropertyMetadata(string.Empty, (sender, args) =>
            {
                if (sender != null)
                {
                    var colorPicker = sender as ColorPickerPopup;
                    if (colorPicker != null)
                        colorPicker.PlaceTitle();
                }
            }));
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        /// <summary>
        /// Example: TitlePlacement Top with Title "Color" gives a 20-unit top margin; any other
        /// placement, or a blank or whitespace title, gives zero margin.
        /// </summary>
        private void PlaceTitle()
        {
            if (PART_ButtonOpen is not null)
            {
                Thickness tickness;
                if (TitlePlacement != TitlePlacementType.Top || string.IsNullOrWhiteSpace(Title))
                    tickness = new Thickness(0);
                else
                    tickness = new Thickness(0, 20, 0, 0);

                PART_ButtonOpen.Margin = tickness;
            }
        }

        public static readonly DependencyProperty TitlePlacementProperty = DependencyProperty.Register(
            nameof(TitlePlacement), typeof(TitlePlacementType), typeof(ColorPickerPopup), new PropertyMetadata(TitlePlacementType.Top, (sender, args) =>
            {
                if (sender != null)
                {
                    var colorPicker = sender as ColorPickerPopup;
                    if (colorPicker != null)
                        colorPicker.PlaceTitle();
                }
            }));
        public TitlePlacementType TitlePlacement
        {
            get { return (TitlePlacementType)GetValue(TitlePlacementProperty); }
            set { SetValue(TitlePlacementProperty, value); }
        }

        /// <summary>
        /// Toggled by the open button and cleared on confirm or cancel.
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            nameof(IsDropDownOpen), typeof(bool), typeof(ColorPickerPopup), new PropertyMetadata(default(bool)));
        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// The default White matches the hex default "#FFFFFFFF", so both properties start on the
        /// same color.
        /// </summary>
        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register(
            nameof(SelectedBrush), typeof(SolidColorBrush), typeof(ColorPickerPopup), new PropertyMetadata(new SolidColorBrush(Colors.White)));

        public SolidColorBrush SelectedBrush
        {
            get { return (SolidColorBrush)GetValue(SelectedBrushProperty); }
            set { SetValue(SelectedBrushProperty, value); }
        }

        /// <summary>
        /// The change callback converts the new hex to a brush, so setting this property also
        /// replaces SelectedBrush; it does not run for the default value.
        /// </summary>
        public static readonly DependencyProperty SelectedHexColorProperty = DependencyProperty.Register(
            nameof(SelectedHexColor), typeof(string), typeof(ColorPickerPopup), new PropertyMetadata("#FFFFFFFF", (DependencyObject sender, DependencyPropertyChangedEventArgs args) =>
            {
                var colorPicker = sender as ColorPickerPopup;
                if (colorPicker != null)
                {
                    colorPicker.SelectedBrush = colorPicker.SelectedHexColor.ToSolidColorBrush();
                }
            }));
        public string SelectedHexColor
        {
            get { return (string)GetValue(SelectedHexColorProperty); }
            set { SetValue(SelectedHexColorProperty, value); }
        }

        static ColorPickerPopup()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPickerPopup), new FrameworkPropertyMetadata(typeof(ColorPickerPopup)));
        }

        /// <summary>
        /// Template parts captured in OnApplyTemplate; they are null when the template lacks them
        /// or a part has another type.
        /// </summary>
        public Button? PART_ButtonOpen { get; private set; }
        public HandyControl.Controls.ColorPicker? PART_ColorPicker { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            PART_ButtonOpen = GetTemplateChild("PART_ButtonOpen") as Button;
            if (PART_ButtonOpen is not null)
            {
                PART_ButtonOpen.Click += SplitButton_Click;
            }

            PART_ColorPicker = GetTemplateChild("PART_ColorPicker") as HandyControl.Controls.ColorPicker;
            if (PART_ColorPicker is not null)
            {
                PART_ColorPicker.Confirmed += ColorPicker_Confirmed;
                PART_ColorPicker.Canceled += ColorPicker_Canceled;
            }

            PlaceTitle();
        }

        private void SplitButton_Click(object sender, RoutedEventArgs e)
        {
            IsDropDownOpen = !IsDropDownOpen;
        }
        /// <summary>
        /// Commits from SelectedBrush rather than the color carried by the event, then closes the
        /// drop-down; the hex change in turn rebuilds SelectedBrush through its callback.
        /// </summary>
        private void ColorPicker_Confirmed(object sender, FunctionEventArgs<Color> e)
        {
            SelectedHexColor = SelectedBrush.ToHexa();
            IsDropDownOpen = false;
        }       
        /// <summary>
        /// Discards any change made to SelectedBrush while open by rebuilding it from the last
        /// committed hex.
        /// </summary>
        private void ColorPicker_Canceled(object sender, EventArgs e)
        {
            SelectedBrush = SelectedHexColor.ToSolidColorBrush();
            IsDropDownOpen = false;
        }
    }
}
