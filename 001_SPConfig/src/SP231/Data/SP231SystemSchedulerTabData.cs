using System.Collections.Generic;

namespace SPConfig.SP231.Data
{
    public class SP231SystemSchedulerTabData
    {
        public List<Schedule> ScheduleList = new List<Schedule>();

        /// <summary>
        /// PartsIndex is the schedule's partition, counted from 0.
        /// </summary>
        public class Schedule
        {
            public int ID { get; set; }
            public int PartsIndex { get; set; }
        }
    }
}
