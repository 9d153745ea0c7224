/*
 * Carries the inputs and counters for one time-advance step and derives a window from them: begin
 * is Now minus TimeSpan and end is begin plus PastSeconds, so Now 12:00, a 10 minute span and 90
 * seconds give 11:50 to 11:51:30.
 */
using System;

namespace Telrinia
{
    public class RoomEntityModelAdvanceTimeData
    {
        public RoomEntityModelAdvanceTimeData()
        {
            this.ExecutedCount = 0;
        }

        public int RunCount { get; set; }

        public float WaitSeconds { get; set; }
        public int ExecutedCount { get; set; }
        public int ExecutedMaxCount { get; set; }
        public double PastSeconds { get; set; }

        public DateTime Now { get; set; }
        public TimeSpan TimeSpan { get; set; }

        public DateTime GetBeginDateTime()
        {
            return this.Now - this.TimeSpan;
        }

        public DateTime GetEndDateTime()
        {
            return GetBeginDateTime().AddSeconds(this.PastSeconds);
        }
    }
}
