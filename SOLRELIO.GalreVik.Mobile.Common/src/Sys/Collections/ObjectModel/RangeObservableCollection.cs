using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace SOLRELIO.GalreVik.Mobile.Common.Sys.Collections.ObjectModel;

/// <summary>
/// ObservableCollection whose content can be replaced as a whole with a single Reset notification.
/// </summary>
public class RangeObservableCollection<T> : ObservableCollection<T>
{
    /// <summary>
    /// Clears the collection and adds <paramref name="items"/>, then notifies once.
    /// </summary>
    public void ReplaceRange(IEnumerable<T> items)
    {
        CheckReentrancy();
        // Copied first, so the source may be this collection or a query over it.
        var newItems = items?.ToList() ?? new List<T>();
        Items.Clear();
        foreach (var item in newItems)
            Items.Add(item);
        OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
        OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
}
