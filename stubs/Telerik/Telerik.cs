// Stand-in for Telerik UI for Xamarin (not served here): the list view, date picker and chart
// that this project's pages use, with what their code reads and writes. Nothing is drawn; a list
// makes one row per item from its ItemTemplate, with the item as the row's BindingContext.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Common
{
    // App.xaml.cs imports this namespace and uses nothing in it.
    public static class TelerikForms
    {
    }
}

namespace Telerik.XamarinForms.DataControls
{
    public class RadListView : Xamarin.Forms.View
    {
        IEnumerable itemsSource;
        List<Element> rows = new List<Element>();

        // Pull to refresh is off on every list here, so nothing raises this.
#pragma warning disable CS0067
        public event EventHandler<PullToRefreshRequestedEventArgs> RefreshRequested;
#pragma warning restore CS0067

        public DataTemplate ItemTemplate { get; set; }
        public object SelectedItem { get; set; }

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                itemsSource = value;
                rows = (value ?? new object[0]).Cast<object>().Select(item =>
                {
                    var row = (Element)ItemTemplate.CreateContent();
                    row.BindingContext = item;
                    return row;
                }).ToList();
            }
        }

        public override IEnumerable<Element> LogicalChildren => rows;

        public void EndRefresh(bool shouldAnimate)
        {
        }
    }
}

namespace Telerik.XamarinForms.DataControls.ListView
{
    public class PullToRefreshRequestedEventArgs : EventArgs
    {
    }

    [ContentProperty("View")]
    public class ListViewTemplateCell : Element
    {
        public Xamarin.Forms.View View { get; set; }

        public override IEnumerable<Element> LogicalChildren => new[] { View };
    }

    public class ListViewItemStyle
    {
    }

    public class ListViewGroupStyle
    {
    }

    public class PropertyGroupDescriptor
    {
    }
}

namespace Telerik.XamarinForms.Input
{
    public class RadDatePicker : Xamarin.Forms.View
    {
        public DateTime? Date { get; set; }
    }
}

namespace Telerik.XamarinForms.Chart
{
    public class RadCartesianChart : Xamarin.Forms.View
    {
        public IList<BarSeries> Series { get; } = new List<BarSeries>();

        public override IEnumerable<Element> LogicalChildren => Series;
    }

    public class BarSeries : Element
    {
        public IEnumerable ItemsSource { get; set; }
    }

    public class RadLegend : Xamarin.Forms.View
    {
    }
}
