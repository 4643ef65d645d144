/*
 * Drives the stamp annotation editor for three cases: a new custom stamp (the check and X marks or
 * a stored quick signature), a new named rubber stamp, and an existing annotation. For an existing
 * annotation, the stamp id is read back from piece info stored under "StampId". The constructor
 * picks the editor type and the color, opacity and border-width flags by walking the stamp's
 * drawing tree. Later color, opacity and border changes recolor that tree and push it back to the
 * editor with fresh piece info. A static size table, shared by all instances and filled through
 * SetStampDefaultSize, holds stamp sizes without zoom and is read when a new custom stamp is
 * placed.
 */
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using QuareFen.Core.Contracts.Interfaces;
using PDF.Controls.Annotations;
using PDF.Controls.ManipulationSystem;
using PDF.Core;
using PDFCommon.Resources.Annotations;
using PDFCommon.Utils;

namespace PDFCommon.ViewModels
{
    public class StampEditorViewModel : MarkupEditorViewModel
    {
        public static readonly string CheckMarkId = "CheckMark";
        public static readonly string XMarkId = "XMark";
        /// <summary>
        /// The table is keyed by stamp id and holds sizes at 100% zoom.
        /// </summary>
        protected static Dictionary<string, Size> mStampsSizes = new Dictionary<string, Size>();
        /// <summary>
        /// This is set only for new annotations built from a storage item. For existing annotations
        /// it stays false, so clearing the color drops the drawing instead of forcing a fixed
        /// color.
        /// </summary>
        private bool isCustomStamp;
        protected Drawing Drawing { get; set; }

        private StampEditor StampEditor => Editor as StampEditor;

        public string StampId { get; private set; }

        public bool CanChangeBorderWidth { get; private set; }

        public bool CanChangeOpacity { get; private set; }

        public bool CanChangeColor { get; private set; }

        public bool IsConstantStamp { get; }

        public bool IsCheckOrXStamp { get; }

        public bool IsQuickSignatureStamp { get; }

        public StampEditorViewModel(StampEditor editor, DrawingsStorageItem customStamp, string stampName, double zoom, Size? insertionSize = null)
            : base(AnnotationEditorType.Stamp, editor)
        {
            // The editor type is chosen before ResetProperties, because ResetProperties reads the
            // default border width for the current EditorType.
            if (editor.IsNewAnnotation)
            {
                if (customStamp != null)
                {
                    isCustomStamp = true;

                    if (customStamp.Id == CheckMarkId || customStamp.Id == XMarkId)
                        this.EditorType = AnnotationEditorType.FillAndSignMark;
                    else
                        this.EditorType = AnnotationEditorType.QuickSign;
                }

                ResetProperties();

                if (isCustomStamp)
                {
                    StampId = customStamp.Id;
                    IsCheckOrXStamp = StampId == CheckMarkId || StampId == XMarkId;
                    IsQuickSignatureStamp = !IsCheckOrXStamp;
                    // Passing true lets image content load. If loading yields null, the storage
                    // item's own drawing is used and all three flags stay false.
                    Drawing = LoadDrawing(true);
                    
                    if (Drawing != null)
                    {
                        // A drawing with fills but no pens allows color and opacity changes but
                        // not border width.
                        CanChangeBorderWidth = ContainsStrokedGeometryDrawing(Drawing);
                        CanChangeOpacity = ContainsGeometryDrawing(Drawing);
                        CanChangeColor = ContainsGeometryDrawing(Drawing);
                        UpdateDrawing(Drawing);
                    }
                    else
                        this.Drawing = customStamp.Drawing;

                    var pieceInfo = new Dictionary();
                    pieceInfo.SetNameValue("StampId", StampId);

                    Size addingSize = default;
                    // A quick signature with no cached size uses the caller's insertionSize
                    // unscaled. Every other case takes the cached size, or else the drawing
                    // bounds, and scales it by zoom. For example, a cached 100x50 at zoom 150
                    // becomes 150x75.
                    if ((IsQuickSignatureStamp && !mStampsSizes.TryGetValue(StampId, out addingSize)) && insertionSize.HasValue)
                        addingSize = insertionSize.Value;
                    else
                    {
                        if (!mStampsSizes.TryGetValue(StampId, out addingSize))
                            addingSize = Drawing.Bounds.Size;

                        addingSize.Width *= zoom / 100;
                        addingSize.Height *= zoom / 100;
                    }

                    editor.SetDrawing(Drawing, "QuarefenOfficeSuite", pieceInfo, addingSize.Width, addingSize.Height);
                }
                else if (stampName != null)
                {
                    IsConstantStamp = true;
                    // A named rubber stamp is built by the factory and scaled by the zoom factor,
                    // so zoom 200 gives a factor of 2.
                    editor.SetDrawing(RubberStampFactory.Create(stampName), zoom / 100);
                    CanChangeColor = true;
                }
            }
            else
            {
                // The id written under "StampId" when the stamp was created identifies the stamp
                // again. Without it, the annotation is treated as a constant stamp.
                var pieceInfo = editor.LoadPieceInfo("QuarefenOfficeSuite");
                if (pieceInfo != null && pieceInfo.GetNameValue("StampId", out string pieceStampId))
                {
                    StampId = pieceStampId;

                    if (StampId == CheckMarkId || StampId == XMarkId)
                    {
                        this.EditorType = AnnotationEditorType.FillAndSignMark;
                        IsCheckOrXStamp = true;
                    }
                    else
                    {
                        this.EditorType = AnnotationEditorType.QuickSign;
                        IsQuickSignatureStamp = true;
                    }

                    // This drawing is loaded without images and used only to set the flags. The
                    // Drawing property stays null until UpdateDrawing reloads it.
                    Drawing drawing = LoadDrawing(false);
                    CanChangeOpacity = drawing != null && ContainsGeometryDrawing(drawing);
                    CanChangeBorderWidth = drawing != null && ContainsStrokedGeometryDrawing(drawing);
                    CanChangeColor = drawing != null && ContainsGeometryDrawing(drawing);
                }
                else
                {
                    IsConstantStamp = true;
                    CanChangeColor = true;
                }
            }
        }

        public override void ResetProperties()
        {
            base.ResetProperties();

            // Transparent and 0.0 are the fallbacks given to the default lookups, and the
            // border-width default is keyed by EditorType.
            Color = GetDefaultColor(Colors.Transparent);
            BorderWidth = GetDefaultProperty(this.EditorType, BorderWidthPropertyName, 0.0);
        }

        protected override void OnPropertyChanged(string name)
        {
            // This is derived from StampId rather than IsCheckOrXStamp, so it follows StampId
            // after UpdateDrawing clears it.
            var checkOrXstamp = StampId == XMarkId || StampId == CheckMarkId;

            if (name == ColorPropertyName)
            {
                // When the color is cleared, a custom quick signature is given a fixed color.
                // Otherwise the drawing is dropped so UpdateDrawing reloads it with its stored
                // colors.
                if (!Editor.Color.HasValue)
                {
                    if (isCustomStamp && !checkOrXstamp)
                        Editor.Color = (Color)ColorConverter.ConvertFromString("#FF0000B0");
                    else
                        Drawing = null;
                }

                UpdateDrawing();
            }

            if (name == OpacityPropertyName)
                UpdateDrawing();

            if (name == BorderWidthPropertyName && CanChangeBorderWidth)
            {
                // UpdateDrawing only sets pen thickness when the width is above zero. Dropping the
                // drawing here reloads its stored thickness.
                if (Editor.BorderWidth <= 0)
                    Drawing = null;

                UpdateDrawing();
            }

            // Every property change, including ones not handled above, invalidates the editor
            // content before the base notification.
            StampEditor.InvalidateContent();
            base.OnPropertyChanged(name);
        }

        /// <summary>
        /// This walks the tree recursively: groups pass each child down, and only GeometryDrawing
        /// leaves change.
        /// </summary>
        private void UpdateDrawing(Drawing drawing)
        {
            if (drawing is DrawingGroup)
            {
                foreach (var child in ((DrawingGroup)drawing).Children)
                    UpdateDrawing(child);
            }
            else
            {
                // The editor color keeps its RGB and takes AnnotationOpacity as alpha. For
                // example, opacity 128 on a color gives the same RGB at alpha 128.
                var color = Editor.Color;
                if (color != null)
                    color = Color.FromArgb(StampEditor.AnnotationOpacity, color.Value.R, color.Value.G, color.Value.B);

                if (drawing is GeometryDrawing)
                {
                    var geometryDrawing = (GeometryDrawing)drawing;

                    // With no editor color, a solid pen or fill keeps its RGB and only gets the
                    // new alpha. Non-solid brushes stay as they are.
                    if (geometryDrawing.Pen != null)
                    {
                        if (color != null)
                            geometryDrawing.Pen.Brush = new SolidColorBrush(color.Value);
                        else if (geometryDrawing.Pen.Brush is SolidColorBrush solidColor)
                            geometryDrawing.Pen.Brush = new SolidColorBrush(Color.FromArgb(StampEditor.AnnotationOpacity, solidColor.Color.R, solidColor.Color.G, solidColor.Color.B));

                        if (CanChangeBorderWidth && Editor.BorderWidth > 0)
                            geometryDrawing.Pen.Thickness = Editor.BorderWidth;
                    }

                    if (geometryDrawing.Brush != null)
                    {
                        if (color != null)
                            geometryDrawing.Brush = new SolidColorBrush(color.Value);
                        else if (geometryDrawing.Brush is SolidColorBrush solidColor)
                            geometryDrawing.Brush = new SolidColorBrush(Color.FromArgb(StampEditor.AnnotationOpacity, solidColor.Color.R, solidColor.Color.G, solidColor.Color.B));
                    }
                }
            }
        }

        /// <summary>
        /// This reloads the drawing when it is null: check and X marks are rebuilt, and other ids
        /// load from storage with images. If that still yields null, StampId is cleared and nothing
        /// is pushed to the editor.
        /// </summary>
        private void UpdateDrawing()
        {
            if (Drawing == null)
            {
                if (StampId != null)
                {
                    if (StampId == XMarkId)
                        Drawing = RubberStampFactory.CreateXMark();
                    else if (StampId == CheckMarkId)
                        Drawing = RubberStampFactory.CreateCheckMark();
                    else
                        Drawing = DrawingsStorage.LoadDrawing(StampId, true);
                }

                if (Drawing == null)
                {
                    StampId = null;
                    return;
                }
            }

            // Image drawings are neither recolored nor pushed back.
            if (Drawing is ImageDrawing)
                return;

            UpdateDrawing(Drawing);

            // Piece info is rebuilt on every push so the saved annotation keeps its stamp id.
            var pieceInfo = new Dictionary();
            pieceInfo.SetNameValue("StampId", StampId);

            StampEditor.SetDrawing(Drawing, "QuarefenOfficeSuite", pieceInfo);
        }

        /// <summary>
        /// This returns true as soon as any GeometryDrawing in the tree has a pen. An empty group
        /// returns false.
        /// </summary>
        private static bool ContainsStrokedGeometryDrawing(Drawing drawing)
        {
            if (drawing is DrawingGroup)
            {
                foreach (var child in ((DrawingGroup)drawing).Children)
                {
                    if (ContainsStrokedGeometryDrawing(child))
                        return true;
                }

                return false;
            }
            else if (drawing is GeometryDrawing && ((GeometryDrawing)drawing).Pen != null)
                return true;

            return false;
        }

        /// <summary>
        /// This returns true if any node in the tree is a GeometryDrawing.
        /// </summary>
        private static bool ContainsGeometryDrawing(Drawing drawing)
        {
            if (drawing is DrawingGroup)
            {
                foreach (var child in ((DrawingGroup)drawing).Children)
                {
                    if (ContainsGeometryDrawing(child))
                        return true;
                }

                return false;
            }

            return drawing is GeometryDrawing;
        }

        /// <summary>
        /// Check and X marks are built in code, and any other id is looked up in drawings storage.
        /// </summary>
        private Drawing LoadDrawing(bool loadImages)
        {
            if (StampId == CheckMarkId)
                return RubberStampFactory.CreateCheckMark();
            else if (StampId == XMarkId)
                return RubberStampFactory.CreateXMark();

            return DrawingsStorage.LoadDrawing(StampId, loadImages);
        }

        /// <summary>
        /// The size is divided by the zoom factor so it is stored at 100%. For example, 150x75 at
        /// zoom 150 stores 100x50. An existing entry for the id is overwritten.
        /// </summary>
        internal static void SetStampDefaultSize(string stampId, Size size, double zoom)
        {
            size.Width /= zoom / 100;
            size.Height /= zoom / 100;

            mStampsSizes[stampId] = size;
        }

        /// <summary>
        /// When the id has no entry, this returns false and size is the default Size.
        /// </summary>
        internal static bool GetStampDefaultSize(string stampId, out Size size)
        {
            return mStampsSizes.TryGetValue(stampId, out size);
        }
    }
}
