/*
 * Picks a list-cell template for each element by its Type string and caches one DataTemplate per
 * type, so every element of that type shares it. Elements of type "job" get a JobView and all
 * others a FakeView, each wrapped in a ViewCell.
 */
using System;
using System.Collections.Generic;
using WorkLog.Core.Form.Models;
using WorkLog.Forms.Job.ViewModels;
using Xamarin.Forms;
using WorkLog.Forms.XForm.Views;

namespace WorkLog.Forms.Job.Views
{
    public class ElementDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Filled lazily: a type gets its entry the first time an element of that type is
        /// requested.
        /// </summary>
        Dictionary<string, DataTemplate> _templates = new Dictionary<string, DataTemplate>();

        private ContentView GetQuestionView(JobListVM vm, ElementModel question)
        {
            ContentView view = null;

            if (question.Type == "job")
            {
                view = new JobView();
            }
            else
            {
                view = new FakeView();
            }

            return view;
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var vm = container.BindingContext as JobListVM;
            var question = item as ElementModel;

            if (_templates.ContainsKey(question.Type))
            {
                return _templates[question.Type];
            }

            // The factory runs whenever the list needs a cell, so each call builds a new view
            // instance.
            DataTemplate view = new DataTemplate(() =>
            {               
                var result = GetQuestionView(vm, question);                
                return new ViewCell() { View = result };
            });

            _templates.Add(question.Type, view);

            return _templates[question.Type];
        }
    }
}
