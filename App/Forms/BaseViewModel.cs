/*
 * Base class for view models that notify data bindings when properties change. Its constructor
 * fetches the credentials and dialog services from Xamarin.Forms DependencyService, so every
 * derived view model shares them. Property setters either go through SetProperty, which ignores
 * unchanged values, or call OnPropertyChanged directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using App.Services;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace App.Forms
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        protected readonly DialogService DialogService;
        protected readonly CredentialsService Credentials;

        public INavigation Navigation { get; set; }

        bool _isRefreshing;
        string title = string.Empty;

        public BaseViewModel()
        {
            Credentials = DependencyService.Get<CredentialsService>();
            DialogService = DependencyService.Get<DialogService>();
        }

        public bool IsRefreshing
        {
            get { return _isRefreshing; }
            // This setter raises the notification on every assignment, even when the value is the
            // same, unlike Title, which goes through SetProperty.
            set
            {
                _isRefreshing = value;
                OnPropertyChanged("IsRefreshing");
            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                SetProperty(ref title, value);
            }
        }

        /// <summary>
        /// Returns true only when the value differed. onChanged runs after the field is stored but
        /// before the notification. CallerMemberName fills in the calling property's name, for
        /// example "Title".
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The handler is copied to a local first, so a subscriber removed between the null
            // check and the call cannot cause a null reference.
            var changed = PropertyChanged;
            if (changed == null)
            {
                return;
            }

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
