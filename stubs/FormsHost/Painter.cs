// Part of the plain stand-in for the macOS platform (see Host.cs): measures and paints the
// elements of a page with System.Drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using XColor = Xamarin.Forms.Color;
using Font = System.Drawing.Font;
using Image = Xamarin.Forms.Image;
using System.Drawing.Drawing2D;

namespace FormsHost
{
    static class Painter
    {
        static readonly Graphics MeasureGraphics = Graphics.FromImage(new Bitmap(1, 1));
        static readonly ConditionalWeakTable<ImageSource, Bitmap> Bitmaps = new ConditionalWeakTable<ImageSource, Bitmap>();

        static Font FontOf(double size, FontAttributes attributes) =>
            new Font(FontFamily.GenericSansSerif, (float)(size > 0 ? size : 14), attributes.HasFlag(FontAttributes.Bold) ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);

        static System.Drawing.Color ToColor(XColor color, System.Drawing.Color fallback) =>
            color.IsDefault ? fallback : System.Drawing.Color.FromArgb((int)(color.A * 255), (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));

        static SizeF MeasureText(string text, Font font, double width)
        {
            lock (MeasureGraphics)
                return MeasureGraphics.MeasureString(string.IsNullOrEmpty(text) ? " " : text, font, (int)Math.Max(1, width));
        }

        /// <summary>
        /// The size an element's text or image needs within the given width.
        /// </summary>
        public static SizeF Measure(VisualElement view, double width)
        {
            // The macOS platform asks each native control for its desired size. This stub instead
            // uses System.Drawing text metrics with fixed paddings, an image's pixel size, 24 by
            // 24 for an activity indicator and 40 by 40 for any other view.
            switch (view)
            {
                case Label label:
                    using (var font = FontOf(label.FontSize, label.FontAttributes))
                        return MeasureText(label.Text, font, width);
                case Button button:
                    using (var font = FontOf(button.FontSize, button.FontAttributes))
                    {
                        SizeF text = MeasureText(button.Text, font, width);
                        return new SizeF(text.Width + 20, text.Height + 12);
                    }
                case Entry entry:
                    using (var font = FontOf(entry.FontSize, entry.FontAttributes))
                    {
                        SizeF text = MeasureText(string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text, font, width);
                        return new SizeF(Math.Max(120, text.Width + 10), text.Height + 10);
                    }
                case Image image:
                    Bitmap bitmap = BitmapOf(image.Source);
                    return bitmap == null ? SizeF.Empty : bitmap.Size;
                case ActivityIndicator _:
                    return new SizeF(24, 24);
                default:
                    return new SizeF(40, 40);
            }
        }

        static Bitmap BitmapOf(ImageSource source)
        {
            if (!(source is IStreamImageSource streamSource))
                return null;
            return Bitmaps.GetValue(source, _ =>
            {
                // Read off the window's thread: the source continues on the captured context.
                using (Stream stream = Task.Run(() => streamSource.GetStreamAsync(CancellationToken.None)).Result)
                    return stream == null ? null : new Bitmap(stream);
            });
        }

        static IEnumerable<VisualElement> Children(Element element) =>
            ((IElementController)element).LogicalChildren.OfType<VisualElement>();

        static RectangleF AbsoluteBounds(VisualElement element, PointF origin) =>
            new RectangleF(origin.X + (float)element.Bounds.X, origin.Y + (float)element.Bounds.Y, (float)element.Bounds.Width, (float)element.Bounds.Height);

        /// <summary>
        /// Paints a visible element at its bounds, inside its parent's clip, then its children.
        /// </summary>
        public static void Draw(Graphics g, VisualElement element, PointF origin, Entry focused)
        {
            if (!element.IsVisible || element.Bounds.Width <= 0 || element.Bounds.Height <= 0)
                return;

            RectangleF rect = AbsoluteBounds(element, origin);
            GraphicsState state = g.Save();
            g.IntersectClip(rect);

            if (!element.BackgroundColor.IsDefault && !(element is Button))
                using (var brush = new SolidBrush(ToColor(element.BackgroundColor, System.Drawing.Color.Transparent)))
                    g.FillRectangle(brush, rect);
            if (element is Frame frame && !frame.BorderColor.IsDefault)
                using (var pen = new Pen(ToColor(frame.BorderColor, System.Drawing.Color.Gray)))
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);

            // Only labels, buttons, entries, images and running activity indicators draw content
            // here. Other view types, which the macOS platform renders natively, show only their
            // background, a Frame's border and their children.
            switch (element)
            {
                case Label label:
                    using (var font = FontOf(label.FontSize, label.FontAttributes))
                    using (var brush = new SolidBrush(ToColor(label.TextColor, System.Drawing.Color.Black)))
                    using (var format = new StringFormat { Alignment = Align(label.HorizontalTextAlignment), LineAlignment = Align(label.VerticalTextAlignment) })
                        g.DrawString(label.Text ?? string.Empty, font, brush, rect, format);
                    break;
                case Button button:
                    System.Drawing.Color back = button.IsEnabled ? ToColor(button.BackgroundColor, System.Drawing.Color.Gainsboro) : System.Drawing.Color.LightGray;
                    using (var brush = new SolidBrush(back))
                        g.FillRectangle(brush, rect);
                    g.DrawRectangle(Pens.DimGray, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    using (var font = FontOf(button.FontSize, button.FontAttributes))
                    using (var brush = new SolidBrush(button.IsEnabled ? ToColor(button.TextColor, System.Drawing.Color.Black) : System.Drawing.Color.Gray))
                    using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                        g.DrawString(button.Text ?? string.Empty, font, brush, rect, format);
                    break;
                case Entry entry:
                    g.FillRectangle(Brushes.White, rect);
                    g.DrawRectangle(entry == focused ? Pens.DodgerBlue : Pens.Gray, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    bool empty = string.IsNullOrEmpty(entry.Text);
                    using (var font = FontOf(entry.FontSize, entry.FontAttributes))
                    using (var brush = new SolidBrush(empty ? System.Drawing.Color.Gray : ToColor(entry.TextColor, System.Drawing.Color.Black)))
                    using (var format = new StringFormat { Alignment = Align(entry.HorizontalTextAlignment), LineAlignment = StringAlignment.Center })
                        g.DrawString((empty ? entry.Placeholder : entry.Text) ?? string.Empty, font, brush, RectangleF.Inflate(rect, -4, 0), format);
                    break;
                case Image image:
                    Bitmap bitmap = BitmapOf(image.Source);
                    if (bitmap != null)
                        g.DrawImage(bitmap, rect);
                    break;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                        using (var pen = new Pen(ToColor(indicator.Color, System.Drawing.Color.Gray), 3))
                        {
                            float side = Math.Min(Math.Min(rect.Width, rect.Height), 24) - 4;
                            g.DrawEllipse(pen, rect.X + (rect.Width - side) / 2, rect.Y + (rect.Height - side) / 2, side, side);
                        }
                    break;
            }

            foreach (VisualElement child in Children(element))
                Draw(g, child, rect.Location, focused);
            g.Restore(state);
        }

        static StringAlignment Align(TextAlignment alignment) =>
            alignment == TextAlignment.Center ? StringAlignment.Center : alignment == TextAlignment.End ? StringAlignment.Far : StringAlignment.Near;

        /// <summary>
        /// The deepest visible element under the point, or null.
        /// </summary>
        public static VisualElement HitTest(VisualElement element, PointF origin, PointF point)
        {
            if (!element.IsVisible)
                return null;
            RectangleF rect = AbsoluteBounds(element, origin);
            if (!rect.Contains(point))
                return null;
            foreach (VisualElement child in Children(element).Reverse())
            {
                VisualElement hit = HitTest(child, rect.Location, point);
                if (hit != null)
                    return hit;
            }
            return element;
        }
    }
}
