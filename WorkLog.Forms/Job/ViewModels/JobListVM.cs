/*
 * Backs a job list screen with an observable collection of elements and bindable commands. The
 * constructor builds the commands, seeds one demo entry per weekday and calls Load. Delete takes
 * the tapped item as its command parameter and asks for confirmation only when that parameter is
 * an ElementModel.
 */
using Plugin.InAppBilling;
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;
using App.Forms;
using WorkLog.Forms.Common;
using WorkLog.Core.Form.Models;

namespace WorkLog.Forms.Job.ViewModels
{
    public class JobListVM : BaseViewModel
    {
        /// <summary>
        /// The collection is observable, so bound lists update on each add or remove. It is created
        /// inline, so it exists before the constructor seeds it.
        /// </summary>
        public ObservableCollection<ElementModel> JobList { get; set; } = new ObservableCollection<ElementModel>();

        public ICommand LoadCommand { get; set; }
        public ICommand ItemSelectedCommand { get; }
        public ICommand AddOneCommand { get; }
        public ICommand AddMultiCommand { get; }
        public ICommand AddCommand { get; }
        public ICommand DeleteCommand { get; }

        public JobListVM()
        {
            Title = "Issues";

            // The async handlers are wrapped in async lambdas that await them, so an exception
            // thrown inside one surfaces from that lambda.
            LoadCommand = new Command(() => Load());
            DeleteCommand = new Command<object>(async (param) => await Delete(param));
            ItemSelectedCommand = new Command<object>((param) => ItemSelected(param));
            AddCommand = new Command(() => Add());
            AddOneCommand = new Command(async () => await AddOne());
            AddMultiCommand = new Command(async () => await AddMulti());

            // Seven entries, Sunday through Saturday, with the weekday name held in Type and
            // "DEMO" as Text.
            JobList.Add(new ElementModel { Type = "Sunday", Text = "DEMO" });
            JobList.Add(new ElementModel { Type = "Monday", Text = "DEMO"});
            JobList.Add(new ElementModel { Type = "Tuesday", Text = "DEMO"});
            JobList.Add(new ElementModel { Type = "Wednesday", Text = "DEMO"});
            JobList.Add(new ElementModel { Type = "Thursday", Text = "DEMO"});
            JobList.Add(new ElementModel { Type = "Friday", Text = "DEMO"});
            JobList.Add(new ElementModel { Type = "Saturday", Text = "DEMO"});
            // Load runs after seeding, so the list already holds those seven entries when it is
            // called.
            Load();
        }

        void Load()
        {

        }
        async Task AddOne()
        {

        }
        async Task AddMulti()
        {

        }
        void ItemSelected(object param)
        {

        }
        async Task Delete(object param)
        {
            // A null parameter, or one that is not an ElementModel, returns without showing the
            // dialog.
            if (!(param is ElementModel job))
                return;

            await DialogService.Confirm("Please confirm to delete?");
        }
        void Add()
        {

        }
    }
}
