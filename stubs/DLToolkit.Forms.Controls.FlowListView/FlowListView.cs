// Stand-in for the DLToolkit.Forms.Controls.FlowListView package (not served here): a ListView
// whose rows hold FlowColumnCount cells made from FlowColumnTemplate, one per FlowItemsSource item.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static void Init()
        {
        }

        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IEnumerable), typeof(FlowListView), null,
                propertyChanged: (b, o, n) => ((FlowListView)b).OnFlowItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));

        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
                propertyChanged: (b, o, n) => ((FlowListView)b).LayoutRows());

        public static readonly BindableProperty FlowColumnTemplateProperty =
            BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null,
                propertyChanged: (b, o, n) => ((FlowListView)b).LayoutRows());

        public static readonly BindableProperty FlowItemAppearingCommandProperty =
            BindableProperty.Create(nameof(FlowItemAppearingCommand), typeof(ICommand), typeof(FlowListView));

        public static readonly BindableProperty FlowItemTappedCommandProperty =
            BindableProperty.Create(nameof(FlowItemTappedCommand), typeof(ICommand), typeof(FlowListView));

        public IEnumerable FlowItemsSource
        {
            get { return (IEnumerable)GetValue(FlowItemsSourceProperty); }
            set { SetValue(FlowItemsSourceProperty, value); }
        }

        public int FlowColumnCount
        {
            get { return (int)GetValue(FlowColumnCountProperty); }
            set { SetValue(FlowColumnCountProperty, value); }
        }

        public DataTemplate FlowColumnTemplate
        {
            get { return (DataTemplate)GetValue(FlowColumnTemplateProperty); }
            set { SetValue(FlowColumnTemplateProperty, value); }
        }

        public ICommand FlowItemAppearingCommand
        {
            get { return (ICommand)GetValue(FlowItemAppearingCommandProperty); }
            set { SetValue(FlowItemAppearingCommandProperty, value); }
        }

        public ICommand FlowItemTappedCommand
        {
            get { return (ICommand)GetValue(FlowItemTappedCommandProperty); }
            set { SetValue(FlowItemTappedCommandProperty, value); }
        }

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new RowCell(this));
            ItemAppearing += (s, e) =>
            {
                foreach (var item in (IEnumerable)e.Item)
                {
                    if (FlowItemAppearingCommand?.CanExecute(item) == true) FlowItemAppearingCommand.Execute(item);
                }
            };
        }

        void OnFlowItemsSourceChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
        {
            if (oldItems != null) oldItems.CollectionChanged -= OnFlowItemsChanged;
            if (newItems != null) newItems.CollectionChanged += OnFlowItemsChanged;
            LayoutRows();
        }

        void OnFlowItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => LayoutRows();

        void LayoutRows()
        {
            var items = FlowItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var columns = FlowColumnCount < 1 ? 1 : FlowColumnCount;
            var rows = new List<List<object>>();
            for (var i = 0; i < items.Count; i += columns)
            {
                rows.Add(items.Skip(i).Take(columns).ToList());
            }
            ItemsSource = rows;
        }

        class RowCell : ViewCell
        {
            readonly FlowListView _list;

            public RowCell(FlowListView list)
            {
                _list = list;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                foreach (var item in BindingContext as IEnumerable ?? new object[0])
                {
                    // The cell comes from CreateContent on FlowColumnTemplate itself, so in this
                    // stub a template selector is never asked to choose per item. The plugin
                    // accepts a template selector as FlowColumnTemplate.
                    var cell = (View)_list.FlowColumnTemplate.CreateContent();
                    cell.BindingContext = item;
                    cell.HorizontalOptions = LayoutOptions.FillAndExpand;
                    var tap = new TapGestureRecognizer { CommandParameter = item };
                    tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(FlowItemTappedCommand), source: _list));
                    cell.GestureRecognizers.Add(tap);
                    row.Children.Add(cell);
                }
                View = row;
            }
        }
    }
}
