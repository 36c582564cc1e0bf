namespace pE.Pages
{
    /// <summary>
    /// One working block of a day, in 5-minute slots counted from 0 at midnight.
    /// </summary>
    public class TimeSlotsModel
    {
        public DateTime? RecordDate { get; set; }
        public int WorkingStart { get; set; }
        public int WorkingDuration { get; set; }
    }

    /// <summary>
    /// The edited week WeeklyTimeSlots hands to its parent, with the weeks chosen to save it onto.
    /// </summary>
    public class SaveResultEventArgsModel
    {
        public List<TimeSlotsModel> TimeSlots { get; set; } = new();
        public DateTime? WeekFrom { get; set; }
        public DateTime? WeekTo { get; set; }
        public string RadioValue { get; set; } = "";
    }
}
