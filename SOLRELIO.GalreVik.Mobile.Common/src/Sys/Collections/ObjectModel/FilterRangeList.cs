namespace SOLRELIO.GalreVik.Mobile.Common.Sys.Collections.ObjectModel;

/// <summary>
/// The filtered subset of a list, handed to <see cref="RangeObservableCollection{T}.ReplaceRange"/>.
/// </summary>
public class FilterRangeList<T> : List<T>
{
    public FilterRangeList(IEnumerable<T> items) : base(items)
    {
    }
}
