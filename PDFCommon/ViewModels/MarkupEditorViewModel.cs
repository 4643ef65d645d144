/*
 * Bases of the annotation editors' view models: each kind of editor keeps the last values set on
 * it as that kind's defaults, which ResetProperties, the Get... helpers and new annotations read;
 * the markup editors set colour, opacity and border width on the annotation view, with
 * property-change notice; the redaction editor maps the overlay text's alignment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using PDF.Controls.Annotations;
using PDFCommon.Resources.Annotations;

namespace PDFCommon.ViewModels
{
    public abstract class AnnotationEditorViewModel : INotifyPropertyChanged
    {
        private static readonly Dictionary<(AnnotationEditorType, string), object> defaultProperties = new Dictionary<(AnnotationEditorType, string), object>();

        protected AnnotationEditorViewModel(AnnotationEditorType editorType)
        {
            EditorType = editorType;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public AnnotationEditorType EditorType { get; protected set; }

        public static T GetDefaultProperty<T>(AnnotationEditorType editorType, string propertyName, T fallback)
        {
            return defaultProperties.TryGetValue((editorType, propertyName), out var value) && value is T typed ? typed : fallback;
        }

        protected void SetEditorProperty<T>(string propertyName, T value, Action apply)
        {
            apply();
            defaultProperties[(EditorType, propertyName)] = value;
            OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    public abstract class MarkupEditorViewModel : AnnotationEditorViewModel
    {
        protected const string ColorPropertyName = nameof(Color);
        protected const string OpacityPropertyName = nameof(Opacity);
        protected const string BorderWidthPropertyName = nameof(BorderWidth);

        protected MarkupEditorViewModel(AnnotationEditorType editorType, MarkupAnnotationView editor) : base(editorType)
        {
            Editor = editor;
        }

        public MarkupAnnotationView Editor { get; }

        /// <summary>
        /// A fully transparent colour leaves the annotation without a colour of its own.
        /// </summary>
        public Color Color
        {
            get => Editor.Color ?? Colors.Transparent;
            set => SetEditorProperty(ColorPropertyName, value, () => Editor.Color = value.A == 0 ? null : value);
        }

        public double Opacity
        {
            get => Editor.Opacity;
            set => SetEditorProperty(OpacityPropertyName, value, () => Editor.Opacity = value);
        }

        public double BorderWidth
        {
            get => Editor.BorderWidth;
            set => SetEditorProperty(BorderWidthPropertyName, value, () => Editor.BorderWidth = value);
        }

        public virtual void ResetProperties()
        {
            Opacity = GetDefaultProperty(EditorType, OpacityPropertyName, 1.0);
        }

        protected Color GetDefaultColor(Color fallback)
        {
            return GetDefaultProperty(EditorType, ColorPropertyName, fallback);
        }
    }

    /// <summary>
    /// The redaction editor: the overlay text's alignment as the engine writes it.
    /// </summary>
    public class RedactAnnotationEditorViewModel() : AnnotationEditorViewModel(AnnotationEditorType.RedactAnnotation)
    {
        public static PDF.Core.TextAlign GetJustification(System.Windows.TextAlignment alignment) => alignment switch
        {
            System.Windows.TextAlignment.Center => PDF.Core.TextAlign.Center,
            System.Windows.TextAlignment.Right => PDF.Core.TextAlign.Right,
            _ => PDF.Core.TextAlign.Left,
        };
    }
}
