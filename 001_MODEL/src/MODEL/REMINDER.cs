using System;

namespace MODEL
{
    /// <summary>
    /// Data carrier for a reminder. users is a string, so several users are packed into a single
    /// value.
    /// </summary>
    public class REMINDER
    {
        public REMINDER() { }
        public int rem_id { get; set; }
        public string rem_description { get; set; }
        public int rem_degree { get; set; }
        public DateTime rem_date { get; set; }
        public int rem_start { get; set; }
        public int rem_days { get; set; }
        public DateTime rem_create_date { get; set; }
        public int usr_id { get; set; }
        public string users { get; set; }
    }
}
