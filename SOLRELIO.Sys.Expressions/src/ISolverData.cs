namespace SOLRELIO.Sys.Expressions;

/// <summary>
/// Supplies the values of the variables named in an expression evaluated by a <see cref="Solver"/>.
/// </summary>
public interface ISolverData
{
    double? GetValue(string name);
}
