using System.ComponentModel.DataAnnotations;

namespace SOLRELIO.GalreVik.Mobile.Common.Sys.Validation;

/// <summary>
/// Maximum length of a string, with a localized message naming the field.
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
public class StringLengthLocAttribute : ValidationAttribute
{
    public StringLengthLocAttribute(int maximumLength)
    {
        MaximumLength = maximumLength;
    }

    public int MaximumLength { get; }

    protected override ValidationResult? IsValid(object? value, ValidationContext validationContext)
    {
        // Null and empty are left to the "required" rules.
        if (value is string text && text.Length > MaximumLength)
        {
            string message = string.Format(Properties.Validation.Err_StringLength,
                DisplayNameResolver.Resolve(validationContext.DisplayName), MaximumLength);
            return new ValidationResult(message, validationContext.MemberName is { } member ? [member] : null);
        }
        return ValidationResult.Success;
    }
}
