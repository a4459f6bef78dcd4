// Stand-in for the sharpPDF library (no registry serves it): the classes and members pdfBuilder
// calls, handing the drawing on to PDFsharp. Coordinates are sharpPDF's: points, origin at the
// bottom-left of the page; an image is drawn one point per pixel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using sharpPDF.Enumerators;

namespace sharpPDF.Enumerators
{
    public enum predefinedFont { Helvetica, HelveticaBold, Times, TimesBold }
    public enum predefinedColor { Black, White, Blue }
    public enum predefinedAlignment { Left, Center, Right }
}

namespace sharpPDF
{
    public class pdfColor
    {
        internal readonly XColor color;

        /// <summary>A colour as six hex digits, "rrggbb".</summary>
        public pdfColor(string hex)
        {
            int rgb = Convert.ToInt32(hex, 16);
            color = XColor.FromArgb((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
        }

        public pdfColor(predefinedColor c) : this(c == predefinedColor.White ? "ffffff" : c == predefinedColor.Blue ? "0000ff" : "000000") { }
    }

    public class pdfTableColumn
    {
        internal readonly string text;
        internal readonly predefinedAlignment alignment;
        internal readonly int width;

        public pdfTableColumn(string text, predefinedAlignment alignment, int width)
        {
            this.text = text;
            this.alignment = alignment;
            this.width = width;
        }
    }

    public class pdfTableHeader
    {
        internal readonly List<pdfTableColumn> columns = new List<pdfTableColumn>();
        public void addColumn(pdfTableColumn column) { columns.Add(column); }
    }

    public class pdfTableRowStyle
    {
        internal readonly predefinedFont font;
        internal readonly int fontSize;
        internal readonly pdfColor fontColor;
        internal readonly pdfColor bgColor;

        public pdfTableRowStyle(predefinedFont font, int fontSize, pdfColor fontColor, pdfColor bgColor)
        {
            this.font = font;
            this.fontSize = fontSize;
            this.fontColor = fontColor;
            this.bgColor = bgColor;
        }
    }

    public class pdfTable
    {
        public pdfTableHeader tableHeader = new pdfTableHeader();
        public pdfTableRowStyle tableHeaderStyle;
        public pdfTableRowStyle rowStyle;
        public pdfTableRowStyle alternateRowStyle;
        public int borderSize;
        public pdfColor borderColor;
        public int cellpadding;
    }

    public class pdfPage
    {
        public readonly int width;
        public readonly int height;
        internal readonly List<Action<XGraphics>> drawing = new List<Action<XGraphics>>();

        internal pdfPage(int height, int width)
        {
            this.height = height;
            this.width = width;
        }

        /// <summary>Loads the image file ("FILE://" path) and places its bottom-left corner at x, y.</summary>
        public IEnumerator newAddImage(string url, int x, int y)
        {
            string path = url.StartsWith("FILE://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
            byte[] bytes = File.ReadAllBytes(path);
            yield return null;
            drawing.Add(g =>
            {
                XImage image = XImage.FromStream(new MemoryStream(bytes));
                g.DrawImage(image, x, height - y - image.PixelHeight, image.PixelWidth, image.PixelHeight);
            });
        }

        /// <summary>Draws the table's header row with its top-left corner at x, y.</summary>
        public void addTable(pdfTable table, int x, int y)
        {
            drawing.Add(g =>
            {
                // Only the header style is read here. rowStyle and alternateRowStyle never reach
                // the page, whereas sharpPDF lays out table rows too.
                pdfTableRowStyle style = table.tableHeaderStyle;
                bool bold = style.font == predefinedFont.TimesBold || style.font == predefinedFont.HelveticaBold;
                string family = style.font == predefinedFont.Times || style.font == predefinedFont.TimesBold ? "Times" : "Helvetica";
                XFont font = new XFont(family, style.fontSize, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular);
                double rowHeight = style.fontSize + 2 * table.cellpadding;
                double left = x;
                foreach (pdfTableColumn column in table.tableHeader.columns)
                {
                    XRect cell = new XRect(left, height - y, column.width, rowHeight);
                    g.DrawRectangle(new XSolidBrush(style.bgColor.color), cell);
                    if (table.borderSize > 0)
                        g.DrawRectangle(new XPen(table.borderColor.color, table.borderSize), cell);
                    XRect inner = new XRect(cell.X + table.cellpadding, cell.Y, cell.Width - 2 * table.cellpadding, cell.Height);
                    XStringFormat format = column.alignment == predefinedAlignment.Left ? XStringFormats.CenterLeft
                        : column.alignment == predefinedAlignment.Right ? XStringFormats.CenterRight : XStringFormats.Center;
                    g.DrawString(column.text, font, new XSolidBrush(style.fontColor.color), inner, format);
                    left += column.width;
                }
            });
        }
    }

    public class pdfDocument
    {
        private readonly string title;
        private readonly string author;
        private readonly List<pdfPage> pages = new List<pdfPage>();

        /// <summary>createFirstPage adds an A4 page at once.</summary>
        public pdfDocument(string title, string author, bool createFirstPage)
        {
            this.title = title;
            this.author = author;
            if (createFirstPage) addPage(842, 595);
        }

        public pdfPage addPage(int height, int width)
        {
            pdfPage page = new pdfPage(height, width);
            pages.Add(page);
            return page;
        }

        public void createPDF(string outputFile)
        {
            LiberationFontResolver.Register();
            PdfDocument document = new PdfDocument();
            document.Info.Title = title;
            document.Info.Author = author;
            foreach (pdfPage p in pages)
            {
                PdfPage page = document.AddPage();
                page.Width = XUnit.FromPoint(p.width);
                page.Height = XUnit.FromPoint(p.height);
                using (XGraphics g = XGraphics.FromPdfPage(page))
                    foreach (Action<XGraphics> draw in p.drawing) draw(g);
            }
            document.Save(outputFile);
        }
    }

    /// <summary>PDFsharp finds no system fonts on Linux: Times maps to Liberation Serif, the rest to Liberation Sans.</summary>
    internal class LiberationFontResolver : IFontResolver
    {
        private const string Folder = "/usr/share/fonts/truetype/liberation/";

        internal static void Register()
        {
            if (!(GlobalFontSettings.FontResolver is LiberationFontResolver))
                GlobalFontSettings.FontResolver = new LiberationFontResolver();
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string face = (familyName.StartsWith("Times") ? "LiberationSerif" : "LiberationSans")
                + (isBold && isItalic ? "-BoldItalic" : isBold ? "-Bold" : isItalic ? "-Italic" : "-Regular");
            return new FontResolverInfo(face);
        }

        public byte[] GetFont(string faceName) { return File.ReadAllBytes(Folder + faceName + ".ttf"); }
    }
}
