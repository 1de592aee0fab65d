/*
 * Edits one ElementModel entry through a buffered copy: the constructor copies the model's fields
 * into local properties, the view binds to these, and Save writes them back to the model. Save
 * raises a change for each field, notifies the owning FormVM via PropertyChanged("day") and pops
 * the page. Invalidate recomputes Time from Start and End between those two points.
 */
using System;
using WorkLog.Forms.Form.ViewModels;
using App.Forms;
using WorkLog.Forms.Common;
using Xamarin.Forms;
using WorkLog.Core.Form.Models;

namespace WorkLog.Forms.WorkLog.ViewModels
{
    public class EditItemVM : BaseViewModel
    {
        public ElementModel Model { get; }

        public Command SaveCommand { get; set; }

        FormVM _formVM;

        public bool NoWork { get; set; }

        public TimeSpan Start { get; set; }

        public TimeSpan End { get; set; }

        public double Time { get; set; } // in hours

        public string Notes { get; set; }

        /// <summary>
        /// Edits stay local until Save runs, so leaving the page without saving leaves Model
        /// unchanged.
        /// </summary>
        public EditItemVM(FormVM formVM, ElementModel elementModel)
        {
            _formVM = formVM;

            NoWork = elementModel.NoWork;
            Start = elementModel.Start;
            End = elementModel.End;
            Time = elementModel.Time;
            Notes = elementModel.Notes;

            Model = elementModel;

            SaveCommand = new Command((obj) => Save(obj));

            Title = string.IsNullOrEmpty(elementModel.DayLong) ? elementModel.Day : elementModel.DayLong;
        }

        public void RaisePropertyChanged(string name)
        {
            OnPropertyChanged(name);
        }

        public void Invalidate()
        {
            // Start 08:30 and End 17:00 give 8.5, while an End before Start gives a negative
            // value.
            Time = (End - Start).TotalHours;
            OnPropertyChanged(nameof(Time));
        }

        void Save(object param)
        {
            Model.NoWork = NoWork;
            Model.OnPropertyChanged(nameof(Model.NoWork));

            Model.Start = Start;
            Model.OnPropertyChanged(nameof(Model.Start));

            Model.End = End;
            Model.OnPropertyChanged(nameof(Model.End));

            Model.Time = Time;
            Model.OnPropertyChanged(nameof(Model.Time));

            Model.Notes = Notes;
            Model.OnPropertyChanged(nameof(Model.Notes));

            _formVM.PropertyChanged("day");

            Navigation.PopAsync();
        }
    }
}
