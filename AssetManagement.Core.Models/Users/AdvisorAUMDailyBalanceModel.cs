/*
 * Defines the filter and result shapes for an advisor's AUM balance chart. The filter turns a
 * report end time, a slice size and a count of slices into a start and an end time. Each chart
 * item is one balance in bitcoin and dollars at a timestamp, with its rate. The dashboard model
 * groups the items under their slice size.
 */
using System;
using System.Collections.Generic;

namespace AssetManagement.Core.Models.Users
{
    public class AdvisorAUMBalancesDashboarModel
    {
        public DashboardTimeSlice TimeSlice { get; set; }

        public List<AdvisorAUMDailyBalanceItemModel> ChartItems { get; set; }
        public AdvisorAUMBalancesDashboarModel()
        {
            ChartItems = new List<AdvisorAUMDailyBalanceItemModel>();
        }
    }
    public class AdvisorAUMDailyBalanceFilterModel
    {
        public string AdvisorUserId { get; set; }

        public DashboardTimeSlice TimeSlice { get; set; }
        public int TimeSlicePeriods { get; set; }

        public DateTime ReportUpToTimestamp { get; set; }

        public DateTime EndTimestamp
        {
            get
            {                
                // Moves to the next day and drops the time, giving the midnight that closes the
                // report day. A time of 15:30 on day D yields 00:00 on day D+1, so all of day D
                // lies before it.
                return ReportUpToTimestamp.AddDays(1).Date;
            }
        }
        public DateTime StartTimestamp
        {
            get
            {
                // Counts back from ReportUpToTimestamp and keeps its time of day, unlike
                // EndTimestamp. Weekly with 4 periods goes back 28 days, and Monthly with 3 goes
                // back three calendar months. With 0 periods it returns ReportUpToTimestamp
                // itself.
                switch (TimeSlice)
                {
                    case DashboardTimeSlice.Daily:
                        {
                            return ReportUpToTimestamp.AddDays(TimeSlicePeriods * -1);
                        }
                    case DashboardTimeSlice.Weekly:
                        {
                            return ReportUpToTimestamp.AddDays(TimeSlicePeriods * -7);
                        }
                    case DashboardTimeSlice.Monthly:
                        {                            
                            // AddMonths and AddYears clamp the day to the length of the target
                            // month. Going back one month from the 31st therefore lands on the
                            // 30th or earlier.
                            return ReportUpToTimestamp.AddMonths(TimeSlicePeriods * -1);
                        }
                    case DashboardTimeSlice.Yearly:
                        {
                            return ReportUpToTimestamp.AddYears(TimeSlicePeriods * -1);
                        }
                }
                // Any TimeSlice value outside the four handled cases throws NotSupportedException
                // when this property is read.
                throw new NotSupportedException();
            }
        }
    }

    public class AdvisorAUMDailyBalanceItemModel
    {
        public string AdvisorUserId { get; set; }
        public DateTime Timestamp { get; set; }
        public decimal AUMBalanceBitcoin { get; set; }
        public decimal AUMBalanceDollar { get; set; }
        public decimal UsdBtcRate { get; set; }
    }
}
