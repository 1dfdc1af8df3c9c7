namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes;

/// <summary>
/// Names the view model that LinkViewModelBehavior resolves from the services for a page.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
public class ViewModelAttribute(Type viewModelType) : Attribute
{
    public Type ViewModelType { get; } = viewModelType;
}
