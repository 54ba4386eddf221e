/*
 * Builds an OxyPlot chart of user counts over time from the shared
 * GaldarixServicesFragment.GlimpseInfoList, all inside the constructor, and exposes it through
 * MyModel. A date-time X axis spans the entries' EndTime values padded by five minutes, a hidden Y
 * axis starts at zero, and each entry adds one area point plus a white count label. The list is
 * read at construction, so it must already be filled.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using quabeRa.Fragments;

namespace quabeRa.Activities
{
    /// <summary>
    /// Builds the OxyPlot model for the occupancy chart from
    /// GaldarixServicesFragment.GlimpseInfoList, one point and one count label per entry.
    /// </summary>
    public class GlimpseClass
    {
        public PlotModel MyModel { get; set; }

        public GlimpseClass()
        {
            PlotModel plotModel = new PlotModel
            {
                IsLegendVisible = false,
                PlotAreaBorderColor = OxyColors.Transparent
            };

            DateTimeAxis XAxis = new DateTimeAxis
            {
                Position = AxisPosition.Bottom,
                StringFormat = "hh:mm",
                AxislineThickness = 2,
            };
            
            // The span comes from the first and last entries, not a min or max search, so it
            // matches the data only when the list is ordered by EndTime; first 10:00 and last
            // 11:00 give an axis from 09:55 to 11:05.
            DateTime StartTimestamp = GaldarixServicesFragment.GlimpseInfoList.First().EndTime;
            StartTimestamp = StartTimestamp.AddMinutes(-5);
            // Converted to local time like the data points below, so the points fall inside this
            // range.
            XAxis.Minimum = DateTimeAxis.ToDouble(StartTimestamp.ToLocalTime());

            DateTime EndTimestamp = GaldarixServicesFragment.GlimpseInfoList.Last().EndTime;
            EndTimestamp = EndTimestamp.AddMinutes(5);
            XAxis.Maximum = DateTimeAxis.ToDouble(EndTimestamp.ToLocalTime());

            XAxis.TextColor = OxyColor.FromRgb(0, 174, 239);
            // DateTimeAxis values are in days, so 1/24/4 is a quarter hour, giving a tick every 15
            // minutes, labelled with the 12-hour "hh:mm" format.
            XAxis.MajorStep = 1.0 / 24 / 4;
            XAxis.IsAxisVisible = true;
            XAxis.MajorGridlineThickness = 0;
            XAxis.MinorGridlineThickness = 0;
            XAxis.IsPanEnabled = false;
            XAxis.IsZoomEnabled = false;

            // The top is the largest UserCount plus one, leaving headroom for the highest point
            // and its label; counts 3, 7 and 5 give a range of 0 to 8, and an empty list gives 0
            // to 1.
            LinearAxis YAxis = new LinearAxis
            {
                Position = AxisPosition.Left,
                Minimum = 0,
                Maximum = GaldarixServicesFragment.GlimpseInfoList.Count > 0? GaldarixServicesFragment.GlimpseInfoList.Select(x => x.UserCount).Max() + 1 : 1,
                IsAxisVisible = false,
                IsPanEnabled = false,
                IsZoomEnabled = false,
                MajorGridlineThickness = 0,
                MinorGridlineThickness = 0
            };

            plotModel.Axes.Add(XAxis);
            plotModel.Axes.Add(YAxis);

            AreaSeries userCountSeries = new AreaSeries
            {
                LineJoin = LineJoin.Round,
                MarkerSize = 4,
                MarkerStroke = OxyColor.FromArgb(50, 255, 255, 255),
                MarkerStrokeThickness = 5,
                StrokeThickness = 1,
                Color = OxyColor.FromArgb(50, 0, 174, 239),
                FontSize = 2,
                MarkerType = MarkerType.Circle
            };
            plotModel.Series.Add(userCountSeries);

            if(GaldarixServicesFragment.GlimpseInfoList.Count > 0)
            {
                foreach (var item in GaldarixServicesFragment.GlimpseInfoList)
                {
                    userCountSeries.Points.Add(new DataPoint(DateTimeAxis.ToDouble(item.EndTime.ToLocalTime()), Convert.ToDouble(item.UserCount)));

                    TextAnnotation anno = new TextAnnotation
                    {
                        Text = item.UserCount.ToString(),
                        TextColor = OxyColors.White,
                        Stroke = OxyColors.Transparent,
                        StrokeThickness = 0,
                        FontSize = 20,
                        Layer = AnnotationLayer.BelowSeries
                    };
                    // This is the same object as anno, not a copy, so setting TextPosition here
                    // places the label that is added next.
                    TextAnnotation textAnnotationbg = anno;
                    // The label sits 0.1 above its point, so a count of 7 at 10:15 is drawn at 7.1
                    // on the Y axis.
                    textAnnotationbg.TextPosition = new DataPoint(DateTimeAxis.ToDouble(item.EndTime.ToLocalTime()), Convert.ToDouble(item.UserCount + 0.1));
                    plotModel.Annotations.Add(anno);
                }
            }

            MyModel = plotModel;
        }
    }
}
