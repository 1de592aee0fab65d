using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WorkLog.Core.Form.Models
{
    /// <summary>
    /// One row of a form: a header, a day, a total or the hourly rate, told apart by Type. The
    /// setters raise no change event, so callers raise OnPropertyChanged after changing a value.
    /// </summary>
    public class ElementModel : INotifyPropertyChanged
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string Text { get; set; }
        public string Name { get; set; }
        public string Placeholder { get; set; }
        public string Value { get; set; }
        public string Day { get; set; }
        public string DayLong { get; set; }
        public TimeSpan Start { get; set; }
        public TimeSpan End { get; set; }
        public double Time { get; set; } // in hours
        public bool NoWork { get; set; }
        public string Notes { get; set; }
        public bool Hide { get; set; }
        public List<ElementModel> Elements { get; set; } = new List<ElementModel>();
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
