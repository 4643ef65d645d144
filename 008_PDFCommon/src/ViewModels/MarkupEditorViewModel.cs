/*
 * Base of the annotation editors' view models: colour, opacity and border width set on the
 * annotation view, with property-change notice. A value set on an editor of one kind becomes that
 * kind's default, which ResetProperties and the Get... helpers read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using PDF.Controls.Annotations;
using PDFCommon.Resources.Annotations;

namespace PDFCommon.ViewModels
{
    public abstract class MarkupEditorViewModel : INotifyPropertyChanged
    {
        protected const string ColorPropertyName = nameof(Color);
        protected const string OpacityPropertyName = nameof(Opacity);
        protected const string BorderWidthPropertyName = nameof(BorderWidth);

        private static readonly Dictionary<(AnnotationEditorType, string), object> defaultProperties = new Dictionary<(AnnotationEditorType, string), object>();

        protected MarkupEditorViewModel(AnnotationEditorType editorType, MarkupAnnotationView editor)
        {
            EditorType = editorType;
            Editor = editor;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public AnnotationEditorType EditorType { get; protected set; }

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
            Opacity = GetDefultPropery(EditorType, OpacityPropertyName, 1.0);
        }

        protected Color GetDefaultColor(Color fallback)
        {
            return GetDefultPropery(EditorType, ColorPropertyName, fallback);
        }

        protected static T GetDefultPropery<T>(AnnotationEditorType editorType, string propertyName, T fallback)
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
}
