/*
 * Holds one score for display: id, time as text, integer value.
 */
using System;

namespace PreciseTime.Models.HomeModels
{
    public class ScoreViewModel
    {
        public Guid Id { get; set; }
        public string Time { get; set; }
        public int Value { get; set; }
    }
}
