/*
 * Backs a settings editor: on construction it copies the settings' element list into ItemList,
 * Save writes that list back through the settings service, and Reset restores defaults only after
 * the user confirms. After Save, the form and week-selector view models are flagged so that they
 * rebuild the next time they appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using WorkLog.Core.Form.Services;
using WorkLog.Core.Form.Settings;
using App.Forms;
using WorkLog.Forms.Common;
using WorkLog.Forms.Form.ViewModels;
using WorkLog.Forms.WeekSelector.ViewModels;
using Xamarin.Forms;

namespace WorkLog.Forms.Customize.ViewModels
{
    public class CustomizeVM : BaseViewModel
    {
        #region Properties
        public List<XElementModel> ItemList { get; set; } = new List<XElementModel>();

        public ICommand SaveCommand { get; }
        public ICommand ResetCommand { get; }
        #endregion

        public CustomizeVM()
        {
            SaveCommand = new Command(Save);
            ResetCommand = new Command(async () => await Reset());

            Load();
        }

        private void Load()
        {
            var settingsService = DependencyService.Get<XSettingsService>();
            var settings = settingsService.Get();
            // ToList builds a new list object, so adding or removing entries here does not touch
            // settings.Elements; the items themselves are the same objects.
            ItemList = settings.Elements.ToList();

            // ItemList raises no change notice when it is assigned, so the view is told explicitly
            // here.
            OnPropertyChanged(nameof(ItemList));
        }

        private async Task Reset()
        {
            var settingsService = DependencyService.Get<XSettingsService>();

            var confirmed = await DialogService.Confirm("Please confirm the reset of all values to default.");
            if (!confirmed)
                return;

            settingsService.Reset();
            // Reloading re-reads the defaults the service just restored, replacing the edited
            // list.
            Load();
        }

        private void Save()
        {
            DependencyService.Get<XSettingsService>().Save(ItemList);

            // These flags are static; FormVM checks its flag in Appear, reloads, and then clears
            // it.
            FormVM.ForceRefresh = true;
            WeekSelectorVM.ForceRefresh = true;
        }
    }
}
