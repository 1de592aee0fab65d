/*
 * Picks a list row template for each form element from its Type string. GetQuestionView builds the
 * element's view, and that view is wrapped in a ViewCell. One DataTemplate is cached per Type, so
 * later items of the same Type reuse it.
 */
using System.Collections.Generic;
using WorkLog.Core.Form.Models;
using WorkLog.Forms.Form.ViewModels;
using Xamarin.Forms;

namespace WorkLog.Forms.Form.Views.Elements {
    public class ElementDataTemplateSelector : DataTemplateSelector {
        /// <summary>
        /// Keyed by element Type and filled lazily by OnSelectTemplate.
        /// </summary>
        private Dictionary<string, DataTemplate> _templates
                   = new Dictionary<string, DataTemplate>();
        private ContentView GetQuestionView(FormVM vm, ElementModel question) {
            ContentView view = null;
            switch (question.Type) {
                case "day":
                    view = new DayView(vm, question);
                    break;
                case "header":
                    view = new HeaderView();
                    break;
                case "total_time":
                    view = new TotalTimeView();
                    break;
                case "rate_hourly":
                // Both pay kinds share SalaryView.
                case "salary":
                    view = new SalaryView(vm);
                    break;
                case "total_pay":
                    view = new TotalPayView();
                    break;
                // Any Type not listed above falls back to FakeView.
                default:
                    view = new FakeView();
                    break;
            }
            return view;
        }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            // vm is null when the container's binding context is not a FormVM, and it is passed on
            // unchanged to DayView and SalaryView.
            FormVM vm = container.BindingContext as FormVM;
            ElementModel question = item as ElementModel;
            if (_templates.ContainsKey(question.Type)) {
                return _templates[question.Type];
            }
            // The factory captures vm and question from the first item of this Type, so every cell
            // later made from the cached template is built with those values.
            var d = new DataTemplate(() => {
                ContentView view = GetQuestionView(vm, question);
                return new ViewCell() { View = view };
            });
            _templates.Add(question.Type, d);
            return _templates[question.Type];
        }
    }
}
