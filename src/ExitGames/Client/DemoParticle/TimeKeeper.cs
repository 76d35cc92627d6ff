/*
 * Tells a loop when more than an interval in milliseconds has passed since the last Reset, or when
 * forced through ShouldExecute, unless disabled.
 */
namespace ExitGames.Client.DemoParticle
{
    using System;

    public class TimeKeeper
    {
        private bool shouldExecute;
        private int lastExecutionTime = Environment.TickCount;

		public TimeKeeper(int interval)
		{
		    this.IsEnabled = true;
		    this.Interval = interval;
		}

		public int Interval { get; set; }

        public bool IsEnabled { get; set; }

        public bool ShouldExecute
        {
            // Example: with Interval 100 and Reset at tick 5000, this is true from tick 5101
            // onward.
            get { return this.IsEnabled && (this.shouldExecute || Environment.TickCount - this.lastExecutionTime > this.Interval); }
            set { this.shouldExecute = value; }
        }

        public void Reset()
        {
            this.shouldExecute = false;
            this.lastExecutionTime = Environment.TickCount;
        }
    }
}
