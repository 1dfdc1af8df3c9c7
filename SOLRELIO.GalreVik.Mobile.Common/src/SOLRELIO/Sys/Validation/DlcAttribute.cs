using System.ComponentModel.DataAnnotations;

namespace SOLRELIO.Sys.Validation;

/// <summary>
/// Représente une valeur coduite SIFAC.
/// </summary>
/// <example>Le statut juridique du marché est une valeur coduite. Il doit être reporté dans SIFAC.</example>
[AttributeUsage(AttributeTargets.Property| AttributeTargets.Field| AttributeTargets.Parameter, AllowMultiple = false)]
public class DlcAttribute : ValidationAttribute
{
    #region Constructeurs
    public DlcAttribute()
    {
        // The message text comes from resources, so the resource key must exist in the Validation
        // resources.
        ErrorMessageResourceType = typeof(SOLRELIO.GalreVik.Mobile.Common.Properties.Validation);
        ErrorMessageResourceName = "Err_InvalidDlc";
    }
    #endregion

    protected override ValidationResult? IsValid(object value, ValidationContext validationContext)
    {
        // Null becomes an empty string here, so a missing value passes; only a non-empty text is
        // checked.
        string strValue = $"{value}";

        if (!string.IsNullOrEmpty(strValue) && !IsDlc(strValue))
        {
            return new ValidationResult(string.Format(ErrorMessageString,value));
        }

        return ValidationResult.Success;
    }

    /// <summary>
    /// Détermine si une chaîne de caractères est une valeur coduite.
    /// </summary>
    /// <param name="s">Une valeur coduite est une date représentée au format yy/MM/dd.<br/>
    /// La date ne doit pas être antérieure de plus d'un an à la date du jour.<br/>
    /// Une chaîne de caractère vide est considérée comme valide.</param>
    /// <returns>true si la chaîne est vide ou représente une valeur coduite.</returns>
    public static bool IsDlc(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return true;
        }

        // Null provider means the current culture, so "/" is read as that culture's date
        // separator; the yy year maps into a 100-year window set by the culture's calendar.
        if (!DateTime.TryParseExact(s, "yy/MM/dd", null, System.Globalization.DateTimeStyles.None, out DateTime dt))
        {
            return false;
        }
        // Example: on 2025-03-10 a value of 24/03/09 is rejected and 24/03/10 passes; any future
        // date passes.
        if (dt < DateTime.Today.AddYears(-1))
        {
            return false;
        }
        return true;
    }
}

/// <summary>
/// Représente une valeur conditionnelle coduite SIFAC: N'est coduite que si la propriété liée prend la valeur fournie.
/// </summary>
/// <example>Le statut dynamique DLC est alimenté par la propriété DlcPropertyName avec le statut juridique.<br/>
/// Le statut dynamique ne doit être coduit que si le statut juridique est "00" <see cref="StatutJuridique.Actif_00_a"/></example>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter, AllowMultiple = false)]
public class DlcIfAttribute : DlcAttribute
{
    #region Properties
    /// <summary>
    /// Identifie la propriété testée pour déterminer si la valeur de l'objet courant doit être coduit.
    /// </summary>
    private string RelatedProperty { get; set; }
    /// <summary>
    /// Identifie la valeur de la propriété testée pour déterminer si la valeur de l'objet courant doit être coduit.
    /// </summary>
    private bool ExpectedPropertyValue { get; set; }
    #endregion

    #region Constructeur
    /// <summary>
    /// The name must match a public instance property of the validated object.
    /// </summary>
    public DlcIfAttribute(string relatedPropertyName, bool state)
    {
        RelatedProperty = relatedPropertyName;
        ExpectedPropertyValue = state;
    }
    #endregion

    #region Validation
    /// <summary>
    /// Détermine si le bloc d'informations est correctement alimenté.
    /// </summary>
    protected override ValidationResult? IsValid(object value, ValidationContext validationContext)
    {
        // A property name that is not on the validated type throws instead of failing validation.
        var property = validationContext.ObjectType.GetProperty(RelatedProperty)
            ?? throw new ArgumentException("Property " + RelatedProperty + " not found.");

        // A related property that is null or not a bool reads as false, so with state false the
        // value is still checked.
        if ((property.GetValue(validationContext.ObjectInstance) as bool?).GetValueOrDefault() == ExpectedPropertyValue)
        {
            return base.IsValid(value, validationContext);//L'objet courant doit être conforme au format
        }
        return ValidationResult.Success;//L'objet courant n'est pas coduit.
    }
    #endregion
}
