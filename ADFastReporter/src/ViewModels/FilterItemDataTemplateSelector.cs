/*
 * Picks the WPF data template for an item in the filter list: a FilterCriteria with a sub-group
 * gets "subFilterGroup", any other FilterCriteria gets "filterCriteria", and anything else falls
 * back to the base selector.
 */
using ADFastReporter.Models;
using System.Windows;
using System.Windows.Controls;

namespace ADFastReporter.ViewModels
{
    public class FilterItemDataTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var element = (FrameworkElement) container;


            if (item is FilterCriteria)
            {
                var itm = item as FilterCriteria;

                if(itm != null)
                {
                    // A non-null SubFilterGroup is enough to choose the group template, whatever
                    // else the criteria holds.
                    if(itm.SubFilterGroup != null)
                    {
                        return (DataTemplate) element.FindResource("subFilterGroup");
                    }

                    return (DataTemplate)element.FindResource("filterCriteria");
                    
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
