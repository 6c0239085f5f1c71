/*
 * Entity holding an integer score and an optional timestamp.
 */
using System;


namespace PreciseTime.Data.Models
{
    public class Score
    {
        public Guid Id { get; set; }
        public DateTime? Time { get; set; }
        public int Value { get; set; }
    }
}
