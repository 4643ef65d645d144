/*
 * Attached properties that pin a ribbon group box's size state, and a control's screen-tip title
 * and header, to fixed values. Setting either property applies the value at once. It then
 * subscribes a value-changed listener on the underlying Fluent property, so any later change to
 * that property is immediately overwritten with the forced value. The handlers are static and
 * receive the target as sender. Remove-then-add keeps a single subscription per object even when
 * the attached value is set repeatedly.
 */
using System;
using System.Windows;
using System.ComponentModel;
using Fluent;
using QuareFen.Wpf.Controls.Behaviors;
namespace PDFEditorApp.Views.Ribbon
{
    public static class AttachedProperties
    {

        /// <summary>
        /// Forced state takes effect only on RibbonGroupBox targets; on other objects the value is
        /// stored but nothing reacts to it.
        /// </summary>
        public static readonly DependencyProperty ForcedStateProperty =
            DependencyProperty.RegisterAttached("ForcedState", typeof(RibbonGroupBoxState), typeof(AttachedProperties),
                new PropertyMetadata(OnForcedStateChanged));

        public static RibbonGroupBoxState GetForcedState(DependencyObject dependencyObject)
        {
            return (RibbonGroupBoxState)dependencyObject.GetValue(ForcedStateProperty);
        }

        public static void SetForcedState(DependencyObject dependencyObject, RibbonGroupBoxState value)
        {
            dependencyObject.SetValue(ForcedStateProperty, value);
        }

        private static void OnForcedStateChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            if (dependencyObject is RibbonGroupBox ribbonGroupBox)
            {
                ribbonGroupBox.State = GetForcedState(ribbonGroupBox);
                var propertyDescriptor = DependencyPropertyDescriptor.FromProperty(RibbonGroupBox.StateProperty,
                    typeof(RibbonGroupBox));
                // Removing first stops repeated sets from stacking duplicate handlers, so each
                // group box keeps at most one listener.
                propertyDescriptor.RemoveValueChanged(ribbonGroupBox, StateChangedHandler);
                propertyDescriptor.AddValueChanged(ribbonGroupBox, StateChangedHandler);
            }
        }

        /// <summary>
        /// Runs on every State change and writes the forced value back; writing an equal value
        /// raises no further change, so this does not loop.
        /// </summary>
        private static void StateChangedHandler(object? sender, EventArgs args)
        {
            if (sender is RibbonGroupBox ribbonGroupBox)
            {
                ribbonGroupBox.State = GetForcedState(ribbonGroupBox);
            }
        }

        /// <summary>
        /// Forced title goes to the screen-tip title for any dependency object, and to Header for
        /// the three button types checked below.
        /// </summary>
        public static readonly DependencyProperty ForcedTitleProperty =
            DependencyProperty.RegisterAttached("ForcedTitle", typeof(string), typeof(AttachedProperties),
                new PropertyMetadata(OnForcedTitleChanged));

        public static string GetForcedTitle(DependencyObject dependencyObject)
        {
            return (string)dependencyObject.GetValue(ForcedTitleProperty);
        }

        public static void SetForcedTitle(DependencyObject dependencyObject, string value)
        {
            dependencyObject.SetValue(ForcedTitleProperty, value);
        }

        private static void OnForcedTitleChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            FluentScreenTip.SetTitle(dependencyObject, GetForcedTitle(dependencyObject));
            // The title listener is attached for every target, not only buttons, so screen-tip
            // title changes are reverted on any object.
            var descriptor = DependencyPropertyDescriptor.FromProperty(FluentScreenTip.TitleProperty,
                typeof(DependencyObject));
            descriptor.RemoveValueChanged(dependencyObject, FluentScreenTipTitleChangedHandler);
            descriptor.AddValueChanged(dependencyObject, FluentScreenTipTitleChangedHandler);
            // The checks stop at the first matching type; targets of any other type only get the
            // screen-tip title.
            if (dependencyObject is ToggleButton toggleButton)
            {
                toggleButton.Header = GetForcedTitle(toggleButton);
            }
            else if (dependencyObject is Button button)
            {
                button.Header = GetForcedTitle(button);
            }
            else if (dependencyObject is DropDownButton dropDownButton)
            {
                dropDownButton.Header = GetForcedTitle(dropDownButton);
            }
        }

        /// <summary>
        /// Restores the forced title whenever something else changes the screen-tip title; Header
        /// changes are not watched, so a reassigned header stays.
        /// </summary>
        private static void FluentScreenTipTitleChangedHandler(object? sender, EventArgs args)
        {
            if (sender is DependencyObject dependencyObject)
            {
                FluentScreenTip.SetTitle(dependencyObject, GetForcedTitle(dependencyObject));
            }
        }
    }
}
