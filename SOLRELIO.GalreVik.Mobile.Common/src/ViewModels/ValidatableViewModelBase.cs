/*
 * Extends the toolkit's validator so each property's messages are mirrored into a plain
 * dictionary, which views read through the indexer. Every ErrorsChanged event rebuilds that
 * property's entry and raises an "Item[name]" change so indexer bindings refresh. A reserved
 * "Model" key holds errors not tied to one property, and HasErrors also reports true while that
 * key has messages.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

public class ValidatableViewModelBase : ObservableValidator
{
    public const string ModelKey = "Model";

    public Dictionary<string, List<string>> Errors => _errors;

    public new bool HasErrors => base.HasErrors || _errors.ContainsKey(ModelKey);

    /// <summary>
    /// Returns null rather than an empty list for a property without errors, because empty entries
    /// are removed.
    /// </summary>
    public List<string> this[string propertyName] => _errors.TryGetValue(propertyName, out List<string> propertyErrors) ? propertyErrors : null;

    [RequiresUnreferencedCode("The type of the current instance cannot be statically discovered.")]
    public ValidatableViewModelBase()
    {
        ErrorsChanged += OnErrorsChanged;
    }

    [RequiresUnreferencedCode("The type of the current instance cannot be statically discovered.")]
    public void ValidateModel()
    {
        ValidateAllProperties();
    }

    private void OnErrorsChanged(object sender, DataErrorsChangedEventArgs e)
    {
        if (e?.PropertyName == null)
            return;

        List<string> errors = GetErrors(e.PropertyName)?.Select(b => b.ErrorMessage ?? "").ToList() ?? new List<string>();

        if (errors.Count > 0)
            _errors[e.PropertyName] = errors;
        else
            _errors.Remove(e.PropertyName);

        OnPropertyChanged("Item[" + e.PropertyName + "]");
    }

    private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

    public void ClearModelErrors()
    {
        SetErrors(ModelKey, new List<string>());
    }

    public void SetModelErrors(IList<string> propertyErrors)
    {
        SetErrors(ModelKey, propertyErrors);
        OnPropertyChanged("Item[" + ModelKey + "]");
    }

    private void SetErrorsCore(string propertyName, ReadOnlyCollection<string> errors)
    {
        if (errors.Count > 0)
            _errors[propertyName] = new List<string>(errors);
        else
            _errors.Remove(propertyName);
    }

    public void SetErrors(string propertyName, IList<string> propertyErrors)
    {
        // Clearing raises ErrorsChanged, which drops the old entry. The new messages then go only
        // into the dictionary, not the toolkit's errors, so base.HasErrors does not see them.
        ClearErrorsCore(propertyName);
        SetErrorsCore(propertyName, new ReadOnlyCollection<string>(propertyErrors));
        OnPropertyChanged("Item[" + propertyName + "]");
    }

    private void ClearErrorsCore(string propertyName)
    {
        ClearErrors(propertyName);
    }
}
