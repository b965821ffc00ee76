/*
 * Carries the measurement area number and the start and stop window limits used when a trace is
 * loaded.
 */
using System.Windows;

namespace LandaNia.Models
{
    public class MeasInfo
    {
        public int MeasArea { get; set; }
        public double Start { get; set; }
        public double Stop { get; set; }

        public MeasInfo()
        {
        }
    }
}
