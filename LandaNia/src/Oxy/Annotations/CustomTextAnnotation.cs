/*
 * Draws a text label on an OxyPlot chart inside a padded, optionally rotated background box, and
 * lets that box be hit-tested. Render finds the anchor from X and Y, adds the OffsetX/OffsetY
 * vector, measures the text and builds four corner points with GetTextBounds. Those corners are
 * stored in actualBounds, drawn as the box, and reused by HitTestOverride, so a hit test only
 * finds the label after it has been rendered at least once. CreateCustomTextAnnotation builds a
 * preset label aligned bottom-right, whose color comes from the current theme through
 * SetTextColor.
 */
using System;
using System.Collections.Generic;
using Control;
using OxyPlot;
using OxyPlot.Annotations;
using static Control.EnumManager;

namespace LandaNia.Oxy.Annotations
{
    /// <summary>
    /// テキスト付きビットマップ表示クラス
    /// </summary>
    public class CustomTextAnnotation : TextualAnnotation
    {
        /// <summary>
        /// 四隅の座標リスト
        /// </summary>
        private IList<ScreenPoint> actualBounds;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CustomTextAnnotation()
        {
            // By default the anchor is the centre of the plot area (half its width and half its
            // height), with no offset in screen units.
            X = new PlotLength(0.5, PlotLengthUnit.RelativeToPlotArea);
            Y = new PlotLength(0.5, PlotLengthUnit.RelativeToPlotArea);
            OffsetX = new PlotLength(0, PlotLengthUnit.ScreenUnits);
            OffsetY = new PlotLength(0, PlotLengthUnit.ScreenUnits);

            Opacity = 1.0;
            // NaN means no fixed size, so Render uses the measured text width or height instead.
            Width = double.NaN;
            Height = double.NaN;
            Stroke = OxyColors.Black;
            Background = OxyColors.Undefined;
            StrokeThickness = 1;
            TextVerticalAlignment = VerticalAlignment.Top;
            TextHorizontalAlignment = HorizontalAlignment.Left;
            // A padding of 4 screen units on every side is added around the text when the box
            // corners are computed.
            Padding = new OxyThickness(4);
        }
        
        /// <summary>
        /// X座標
        /// </summary>
        public PlotLength X { get; set; }

        /// <summary>
        /// Y座標
        /// </summary>
        public PlotLength Y { get; set; }

        /// <summary>
        /// 幅
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// 高さ
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// X軸の移動量
        /// </summary>
        public PlotLength OffsetX { get; set; }

        /// <summary>
        /// Y軸の移動量
        /// </summary>
        public PlotLength OffsetY { get; set; }

        /// <summary>
        /// 不透明度
        /// </summary>
        public double Opacity { get; set; }

        /// <summary>
        /// 背景色
        /// </summary>
        public OxyColor Background { get; set; }

        /// <summary>
        /// テキストとビットマップの隙間
        /// </summary>
        public OxyThickness Padding { get; set; }

        /// <summary>
        /// ストローク色
        /// </summary>
        public OxyColor Stroke { get; set; }

        /// <summary>
        /// ストローク太さ
        /// </summary>
        public double StrokeThickness { get; set; }

        /// <summary>
        /// カスタムテキスト表示アノテーションの作成
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <param name="offsetX">X軸移動量</param>
        /// <param name="offsetY">Y軸移動量</param>
        /// <param name="text">表示テキスト</param>
        /// <param name="fontSize">フォントサイズ</param>
        public static CustomTextAnnotation CreateCustomTextAnnotation(
            double x,
            double y,
            double offsetX,
            double offsetY,
            String text,
            int fontSize = 14)
        {

            // X is a fraction of the plot area, but Y is a fraction of the whole viewport. The
            // Bottom/Right alignment makes the label extend up and to the left of that point.
            // StrokeThickness 0 draws no border, and AboveSeries places the label over the plotted
            // data.
            var customTextAnnotation = new CustomTextAnnotation
            {
                X = new PlotLength(x, PlotLengthUnit.RelativeToPlotArea),
                Y = new PlotLength(y, PlotLengthUnit.RelativeToViewport),
                TextVerticalAlignment = VerticalAlignment.Bottom,
                TextHorizontalAlignment = HorizontalAlignment.Right,
                StrokeThickness = 0,
                Layer = AnnotationLayer.AboveSeries,
                OffsetX = new PlotLength(offsetX, PlotLengthUnit.ScreenUnits),
                OffsetY = new PlotLength(offsetY, PlotLengthUnit.ScreenUnits),
                Text = text,
                FontSize = fontSize,
            };
            // The object initializer cannot look up the theme, so the text color is set afterwards
            // from the result-text color key.
            SetTextColor(customTextAnnotation, OsaColorKey.COLOR_KEY_SYSTEM_RESULT_TXT);

            return customTextAnnotation;
        }

        /// <summary>
        /// Xの描画位置を取得
        /// </summary>
        protected ScreenPoint GetPoint(PlotLength x, PlotLength y, IRenderContext rc, PlotModel model)
        {
            // If either coordinate is in data units, both values go through the axis transform as
            // one data point, and the per-axis switches below are skipped.
            if (x.Unit is PlotLengthUnit.Data || y.Unit is PlotLengthUnit.Data)
            {
                return this.XAxis.Transform(x.Value, y.Value, this.YAxis);
            }

            double px, py;

            switch (x.Unit)
            {
                // Plot-area fractions are measured from the plot area's left edge. For example,
                // Left 50, Width 400 and x 0.5 give px 250.
                case PlotLengthUnit.RelativeToPlotArea:
                    px = model.PlotArea.Left + model.PlotArea.Width * x.Value;
                    break;
                // Viewport fractions start at the model's left edge, so the same x 0.5 with a
                // model Width of 600 gives 300.
                case PlotLengthUnit.RelativeToViewport:
                    px = model.Width * x.Value;
                    break;
                // Any other unit, such as screen units, is used unchanged as a pixel value.
                default:
                    px = x.Value;
                    break;
            }

            // Y follows the same rules, measured from the plot area's top edge or from the model's
            // top.
            switch (y.Unit)
            {
                case PlotLengthUnit.RelativeToPlotArea:
                    py = model.PlotArea.Top + model.PlotArea.Height * y.Value;
                    break;
                case PlotLengthUnit.RelativeToViewport:
                    py = model.Height * y.Value;
                    break;
                default:
                    py = y.Value;
                    break;
            }

            return new ScreenPoint(px, py);
        }

        /// <summary>
        /// オフセット値のベクトルを取得
        /// </summary>
        protected ScreenVector GetVector(PlotLength x, PlotLength y, IRenderContext rc, PlotModel model)
        {
            // Unlike GetPoint, this returns a length rather than a position, so relative units are
            // scaled without adding the plot area's left or top edge.
            double vx;
            switch (x.Unit)
            {
                case PlotLengthUnit.Data:
                    // A data-unit offset is the screen distance between the value and zero on the
                    // X axis, so it remains a length wherever the axis origin sits.
                    vx = this.XAxis.Transform(x.Value) - this.XAxis.Transform(0);
                    break;
                case PlotLengthUnit.RelativeToPlotArea:
                    vx = model.PlotArea.Width * x.Value;
                    break;
                case PlotLengthUnit.RelativeToViewport:
                    vx = model.Width * x.Value;
                    break;
                default:
                    vx = x.Value;
                    break;
            }

            double vy;
            switch (y.Unit)
            {
                case PlotLengthUnit.Data:
                    // For Y the difference is taken as the transform of zero minus the transform
                    // of the value, the reverse order of the X case.
                    vy = -this.YAxis.Transform(y.Value) + this.YAxis.Transform(0);
                    break;
                case PlotLengthUnit.RelativeToPlotArea:
                    vy = model.PlotArea.Height * y.Value;
                    break;
                case PlotLengthUnit.RelativeToViewport:
                    vy = model.Height * y.Value;
                    break;
                default:
                    vy = y.Value;
                    break;
            }

            return new ScreenVector(vx, vy);
        }

        /// <summary>
        /// 描画
        /// </summary>
        public override void Render(IRenderContext rc)
        {
            // The base render runs first. Later the text alpha is rebuilt from Opacity: for
            // Opacity 0.5 the byte becomes 127 (255 * 0.5 = 127.5, truncated), and the text
            // color's own alpha is not used.
            base.Render(rc);

            var p = this.GetPoint(this.X, this.Y, rc, this.PlotModel);
            var offset = this.GetVector(this.OffsetX, this.OffsetY, rc, this.PlotModel);
            // The offset is added to the anchor, and this shifted point p1 is used both for the
            // box corners and for the text position.
            var p1 = new ScreenPoint(p.X + offset.X, p.Y + offset.Y);

            var size = rc.MeasureText(this.Text, this.ActualFont, this.ActualFontSize, this.ActualFontWeight);
            // A set Width or Height replaces the measured size, so the box can be larger or
            // smaller than the text. NaN keeps the measured value.
            size = new OxySize(
                double.IsNaN(this.Width) ? size.Width : this.Width,
                double.IsNaN(this.Height) ? size.Height : this.Height);

            // actualBounds is overwritten on every render, so hit testing always uses the box from
            // the latest draw.
            this.actualBounds = GetTextBounds(
                p1, size, this.Padding, this.TextRotation, this.TextHorizontalAlignment, this.TextVerticalAlignment);

            // Draw the background
            if ((this.TextRotation % 90).Equals(0))
            {
                // for 90, 180 degrees, we can draw a rectangle, with integer corners
                var r = new OxyRect(this.actualBounds[0], this.actualBounds[2]);
                // actualBounds[0] and actualBounds[2] are opposite corners, which fully define the
                // box when it is axis-aligned. The background is drawn before the text so that the
                // text sits on top.
                rc.DrawRectangle(r, this.Background, this.Stroke, this.StrokeThickness, this.EdgeRenderingMode);
            }
            else
            {
                // otherwise, use a polygon
                rc.DrawPolygon(
                    this.actualBounds, this.Background, this.Stroke, this.StrokeThickness, this.EdgeRenderingMode, null, LineJoin.Miter);
            }

                // Draw the text (without any padding)
                rc.DrawMathText(
                    p1,
                    this.Text,
                    this.GetSelectableFillColor(OxyColor.FromArgb(
                        (byte)(255 * this.Opacity),
                        this.ActualTextColor.R,
                        this.ActualTextColor.G, 
                        this.ActualTextColor.B)),
                    this.ActualFont,
                    this.ActualFontSize,
                    this.ActualFontWeight,
                    this.TextRotation,
                    this.TextHorizontalAlignment,
                    this.TextVerticalAlignment);
        }

        /// <summary>
        /// 当たり判定
        /// </summary>
        protected override HitTestResult HitTestOverride(HitTestArguments args)
        {
            // actualBounds stays null until Render has run once, so no hit is reported before the
            // first draw.
            if (this.actualBounds == null)
            {
                return null;
            }

            // The test uses the four stored corners, so it follows the rotation and includes the
            // padding.
            if (!ScreenPointHelper.IsPointInPolygon(args.Point, this.actualBounds))
            {
                return null;
            }

            return new HitTestResult(this, args.Point);
        }

        /// <summary>
        /// Xを調整した座標値取得
        /// </summary>
        private static IList<ScreenPoint> GetTextBounds(
            ScreenPoint position,
            OxySize size,
            OxyThickness padding,
            double rotation,
            HorizontalAlignment horizontalAlignment,
            VerticalAlignment verticalAlignment)
        {
            // x0 and x1 are the text's left and right edges relative to the anchor, measured along
            // the rotated text direction and chosen by the horizontal alignment.
            double x0, x1;
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Center:
                    x0 = -size.Width * 0.5;
                    x1 = -x0;
                    break;
                // Right alignment puts the whole width to the left of the anchor: a width of 80
                // gives x0 -80 and x1 0. Left and any other value give 0 to the width.
                case HorizontalAlignment.Right:
                    x0 = -size.Width;
                    x1 = 0;
                    break;
                default:
                    x0 = 0;
                    x1 = size.Width;
                    break;
            }

            double y0, y1;
            switch (verticalAlignment)
            {
                case VerticalAlignment.Middle:
                    y0 = -size.Height * 0.5;
                    y1 = -y0;
                    break;
                // Bottom alignment puts the text above the anchor: a height of 20 gives y0 -20 and
                // y1 0. Top and any other value give 0 to the height.
                case VerticalAlignment.Bottom:
                    y0 = -size.Height;
                    y1 = 0;
                    break;
                default:
                    y0 = 0.0;
                    y1 = size.Height;
                    break;
            }

            // Rotation is in degrees and is converted to radians. dx is the unit vector along the
            // text and dy the one perpendicular to it, so at 0 degrees they are (1,0) and (0,1).
            var costh = Math.Cos(rotation / 180.0 * Math.PI);
            var sinth = Math.Sin(rotation / 180.0 * Math.PI);
            var dx = new ScreenVector(costh, sinth);
            var dy = new ScreenVector(-sinth, costh);
            // Corners are returned in the order top-left, top-right, bottom-right, bottom-left of
            // the unrotated box, with the padding pushing each edge outward. In the Right/Bottom
            // example above, with padding 4 and no rotation, the box runs from 84 left and 24
            // above the anchor to 4 right and 4 below it.
            return new[]
            {
                position + (dx * (x0 - padding.Left)) + (dy * (y0 - padding.Top)),
                position + (dx * (x1 + padding.Right)) + (dy * (y0 - padding.Top)),
                position + (dx * (x1 + padding.Right)) + (dy * (y1 + padding.Bottom)),
                position + (dx * (x0 - padding.Left)) + (dy * (y1 + padding.Bottom))
            };
        }
        /// <summary>
        /// テキストの表示色を設定
        /// </summary>
        /// <param name="customTextAnnotation">アノテーション</param>
        /// <param name="osaColorKey">表示色設定キー</param>
        public static void SetTextColor(CustomTextAnnotation customTextAnnotation, OsaColorKey osaColorKey)
        {
            // The color is found by turning the key into a key specific to the current theme and
            // then looking up that key's color.
            var theme = ThemeManager.GetTheme();
            var color = GetOsaColor(GetThemeKey(osaColorKey, theme));

            // Only R, G and B are copied, so the stored text color is opaque. Render applies
            // Opacity to the alpha afterwards.
            customTextAnnotation.TextColor = OxyColor.FromRgb(color.R, color.G, color.B);
        }
    }
}
