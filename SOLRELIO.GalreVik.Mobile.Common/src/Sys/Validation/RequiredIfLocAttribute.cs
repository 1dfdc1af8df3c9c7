using System.ComponentModel.DataAnnotations;

namespace SOLRELIO.GalreVik.Mobile.Common.Sys.Validation;

/// <summary>
/// The value is required while the bool property <see cref="RelatedPropertyName"/> of the same
/// object equals <see cref="ExpectedValue"/>. The localized message names the field with its
/// display name, or with the current value of the property named by <see cref="DisplayProp"/>.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public class RequiredIfLocAttribute : ValidationAttribute
{
    public RequiredIfLocAttribute(string relatedPropertyName, bool expectedValue)
    {
        RelatedPropertyName = relatedPropertyName;
        ExpectedValue = expectedValue;
    }

    public string RelatedPropertyName { get; }

    public bool ExpectedValue { get; }

    /// <summary>
    /// Name of a property whose value is the field label (for example the label of a nature).
    /// </summary>
    public string? DisplayProp { get; set; }

    public override bool RequiresValidationContext => true;

    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        object instance = validationContext.ObjectInstance;
        var related = instance.GetType().GetProperty(RelatedPropertyName)?.GetValue(instance);
        if (related is not bool flag || flag != ExpectedValue)
            return ValidationResult.Success;

        if (value != null && (value is not string text || !string.IsNullOrWhiteSpace(text)))
            return ValidationResult.Success;

        string? label = DisplayProp != null
            ? instance.GetType().GetProperty(DisplayProp)?.GetValue(instance) as string
            : null;
        if (string.IsNullOrEmpty(label))
            label = DisplayNameResolver.Resolve(validationContext.DisplayName);
        string message = string.Format(Properties.Validation.Err_Required, label);
        return new ValidationResult(message, validationContext.MemberName is { } member ? [member] : null);
    }
}
