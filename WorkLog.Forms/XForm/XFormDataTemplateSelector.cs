/*
 * Chooses a Xamarin.Forms DataTemplate for each XElementModel by its Type string. It builds one
 * template per distinct type the first time that type is requested and reuses it afterwards. Each
 * template's factory makes a fresh view through GetView. Types containing "listview" get their
 * view wrapped in a ViewCell so it can serve as a list row.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using WorkLog.Core.Form.Settings;
using WorkLog.Forms.XForm.Views;

namespace WorkLog.Forms.XForm
{
    public class XFormDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Cache keyed by the item's Type string, with one entry per distinct type seen.
        /// </summary>
        private Dictionary<string, DataTemplate> _templates = new Dictionary<string, DataTemplate>();

        private ContentView GetView(string formDirectory, XElementModel menuItem)
        {
            ContentView view = null;

            // Unknown types, "signature" and "customfields" all fall back to FakeView.
            switch (menuItem.Type)
            {
                case "section":
                case "listview_section":
                    view = new SectionView();
                    break;

                case "entry":
                    view = new EntryView();
                    break;

                case "menuitem":
                case "listview_menuitem":
                    view = new MenuItemView();
                    break;

                case "checkbox":
                case "listview_checkbox":
                    view = new ToggleView();
                    break;
                case "image":
                    view = new ImageView(formDirectory);
                    break;
                case "signature":
                    view = new FakeView();
                    break;
                case "customfields":
                    view = new FakeView();
                    break;

                default:
                    view = new FakeView();
                    break;
            }

            return view;
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Return the DataTemplate that you want to use based on the passed in item
            var documentPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            // Recomputed on every call, but only image views use it.
            var formDirectory = System.IO.Path.Combine(documentPath, "Settings");

            // The item must be an XElementModel; a null item or an item of another type makes the
            // Type read below throw.
            var menuItem = item as XElementModel;

            if (_templates.ContainsKey(menuItem.Type))
            {
                return this._templates[menuItem.Type];
            }
            else
            {
                // The factory runs every time the template is instantiated, so each row gets its
                // own view. The captured menuItem only supplies Type, which equals the cache key.
                var dataTemplate = new DataTemplate(() =>
                {
                    ContentView view = GetView(formDirectory, menuItem);
                    // For example, "listview_checkbox" yields a ViewCell holding a ToggleView,
                    // while "checkbox" yields the bare ToggleView.
                    if (menuItem.Type.Contains("listview"))
                    {
                        return new ViewCell() { View = view };
                    }

                    return view;
                });

                this._templates.Add(menuItem.Type, dataTemplate);
                return this._templates[menuItem.Type];
            }
        }
    }
}
