// Replacement for the Plugin.Segmented package, written from this project's caller (WorkLogPage.xaml):
// a row of Xamarin.Forms buttons, one per option; a click selects it and runs SegmentSelectedCommand.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace Plugin.Segmented.Control
{
    public class SegmentedControlOption
    {
        /// <summary>
        /// Here Text is a plain property, unlike the package's bindable option. Build reads it once
        /// when it makes the buttons, so a later change to Text does not update its button.
        /// </summary>
        public string Text { get; set; }
    }

    /// <summary>
    /// Its Content is a Grid holding one Button per option, in order.
    /// </summary>
    public class SegmentedControl : ContentView
    {
        public static readonly BindableProperty SelectedSegmentProperty = BindableProperty.Create(
            nameof(SelectedSegment), typeof(int), typeof(SegmentedControl), 0, BindingMode.TwoWay, propertyChanged: Redraw);
        public static readonly BindableProperty SegmentSelectedCommandProperty = BindableProperty.Create(
            nameof(SegmentSelectedCommand), typeof(ICommand), typeof(SegmentedControl));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(
            nameof(TextColor), typeof(Color), typeof(SegmentedControl), Color.Default, propertyChanged: Redraw);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(
            nameof(BorderWidth), typeof(double), typeof(SegmentedControl), 1.0, propertyChanged: Redraw);
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(
            nameof(TintColor), typeof(Color), typeof(SegmentedControl), Color.Default, propertyChanged: Redraw);

        /// <summary>
        /// Holds one equal-width column and one Button per option. Plugin.Segmented instead draws
        /// the control through each platform's renderer, not with Forms buttons.
        /// </summary>
        readonly Grid _grid = new Grid { ColumnSpacing = 0 };

        public SegmentedControl()
        {
            var children = new ObservableCollection<SegmentedControlOption>();
            children.CollectionChanged += (s, e) => Build();
            Children = children;
            Content = _grid;
        }

        public int SelectedSegment { get => (int)GetValue(SelectedSegmentProperty); set => SetValue(SelectedSegmentProperty, value); }
        public ICommand SegmentSelectedCommand { get => (ICommand)GetValue(SegmentSelectedCommandProperty); set => SetValue(SegmentSelectedCommandProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public Color TintColor { get => (Color)GetValue(TintColorProperty); set => SetValue(TintColorProperty, value); }

        public new IList<SegmentedControlOption> Children { get; }

        void Build()
        {
            _grid.Children.Clear();
            _grid.ColumnDefinitions.Clear();
            for (int i = 0; i < Children.Count; i++)
            {
                int index = i;
                var button = new Button { Text = Children[i].Text, CornerRadius = 0 };
                button.Clicked += (s, e) => Select(index);
                _grid.ColumnDefinitions.Add(new ColumnDefinition());
                _grid.Children.Add(button, i, 0);
            }
            Draw();
        }

        /// <summary>
        /// Runs the command even when the option was already selected, with the index as its parameter.
        /// </summary>
        void Select(int index)
        {
            SelectedSegment = index;
            SegmentSelectedCommand?.Execute(index);
        }

        static void Redraw(BindableObject bindable, object oldValue, object newValue)
        {
            ((SegmentedControl)bindable).Draw();
        }

        /// <summary>
        /// The selected option gets the tint color as its background, the others none.
        /// </summary>
        void Draw()
        {
            for (int i = 0; i < _grid.Children.Count; i++)
            {
                var button = (Button)_grid.Children[i];
                button.BackgroundColor = i == SelectedSegment ? TintColor : Color.Transparent;
                button.TextColor = TextColor;
                button.BorderColor = TintColor;
                button.BorderWidth = BorderWidth;
            }
        }
    }
}
