/*
 * A templated control that sends a template button's click to a bound command and fills a template
 * popup tip with content fetched asynchronously. OnApplyTemplate wires the named template parts
 * PART_Button and PART_Tooltip. When the tip's visibility changes, the handler calls
 * ActionForToolTip with ActionForToolTipParameter. If that returns data, the data becomes the
 * DataContext of ToolTipContentControl and that element is placed in the tip. The fetch repeats on
 * visibility changes only until a non-null result has been placed.
 */
using HandyControl.Controls;
using HandyControl.Data;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Vellevex.ERP.UI.Desktop.Shared.View.Controls
{
    public class ClickableControl : Control
    {
        public static readonly DependencyProperty ContentTextProperty = DependencyProperty.Register(
            nameof(ContentText), typeof(string), typeof(ClickableControl), new PropertyMetadata(string.Empty));

        public string ContentText
        {
            get { return (string)GetValue(ContentTextProperty); }
            set { SetValue(ContentTextProperty, value); }
        }

        public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.Register(
            nameof(ClickCommand), typeof(ICommand), typeof(ClickableControl), new PropertyMetadata(default(ICommand)));

        public ICommand ClickCommand
        {
            get { return (ICommand)GetValue(ClickCommandProperty); }
            set { SetValue(ClickCommandProperty, value); }
        }

        public static readonly DependencyProperty ClickCommandParameterProperty = DependencyProperty.Register(
            nameof(ClickCommandParameter), typeof(object), typeof(ClickableControl), new PropertyMetadata(default(object)));

        public object ClickCommandParameter
        {
            get { return GetValue(ClickCommandParameterProperty); }
            set { SetValue(ClickCommandParameterProperty, value); }
        }

        public static readonly DependencyProperty ToolTipContentControlProperty = DependencyProperty.Register(
            nameof(ToolTipContentControl), typeof(FrameworkElement), typeof(ClickableControl), new PropertyMetadata(default(FrameworkElement)));

        public FrameworkElement ToolTipContentControl
        {
            get { return (FrameworkElement)GetValue(ToolTipContentControlProperty); }
            set { SetValue(ToolTipContentControlProperty, value); }
        }


        /// <summary>
        /// Asynchronous loader for tooltip data that receives ActionForToolTipParameter; a null
        /// result leaves the tip empty, so the next visibility change tries again.
        /// </summary>
        public static readonly DependencyProperty ActionForToolTipProperty = DependencyProperty.Register(
            nameof(ActionForToolTip), typeof(Func<int?, Task<object>>), typeof(ClickableControl), new PropertyMetadata(default(Func<int?, Task<object>>)));

        public Func<int?, Task<object>> ActionForToolTip
        {
            get { return (Func<int?, Task<object>>)GetValue(ActionForToolTipProperty); }
            set { SetValue(ActionForToolTipProperty, value); }
        }

        /// <summary>
        /// The metadata default is the integer 0, so the loader receives 0 rather than null unless
        /// the parameter is set.
        /// </summary>
        public static readonly DependencyProperty ActionForToolTipParameterProperty = DependencyProperty.Register(
            nameof(ActionForToolTipParameter), typeof(int?), typeof(ClickableControl), new PropertyMetadata(0));

        public int? ActionForToolTipParameter
        {
            get { return (int?)GetValue(ActionForToolTipParameterProperty); }
            set { SetValue(ActionForToolTipParameterProperty, value); }
        }

        /// <summary>
        /// Points the default style key at this type, so the control's template comes from a theme
        /// style keyed by ClickableControl.
        /// </summary>
        static ClickableControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ClickableControl), new FrameworkPropertyMetadata(typeof(ClickableControl)));
        }

       

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Template parts are optional: a missing part, or one of another type, is simply not
            // wired. The click handler calls Execute directly with ClickCommandParameter and does
            // nothing when no command is bound.
            if (GetTemplateChild("PART_Button") is Button btn)
            {
                btn.Click += (s, e) =>
                {
                    ClickCommand?.Execute(ClickCommandParameter);
                };
            }
            if (GetTemplateChild("PART_Tooltip") is Poptip toolTip)
            {
                toolTip.IsVisibleChanged += Poptip_IsVisibleChanged;
            }
        }

        /// <summary>
        /// Runs on every visibility change, both showing and hiding, because e is not inspected. It
        /// acts only while the tip has no content and a content element is set, so after content is
        /// placed later changes do nothing. Being async void, exceptions from the awaited loader
        /// surface on the dispatcher rather than to a caller.
        /// </summary>
        private async void Poptip_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is Poptip popTip 
                && popTip.Content == null
                && ToolTipContentControl is not null)
            {
                if (popTip.Content is null || popTip.Content != ToolTipContentControl || ToolTipContentControl.DataContext is null)
                {
                    if (ActionForToolTip is not null)
                    {
                        // The is object pattern already excludes null, so data is always non-null
                        // inside this block.
                        if (await ActionForToolTip(ActionForToolTipParameter) is object data
                            && data is not null)
                        {
                            ToolTipContentControl.DataContext = data;
                            // DataContext is set before the element is placed, so its bindings
                            // resolve against the fetched data by the time it appears in the tip.
                            popTip.Content ??= ToolTipContentControl;
                        }
                    }
                }
            }
        }
    }
}
