/*
 * Base for expression evaluators; subclasses implement Eval and read named values from an optional
 * data source given at construction.
 */
namespace SOLRELIO.Sys.Expressions;

public abstract class Solver
{
    private readonly ISolverData? _data;

    public abstract double? Eval(string expression);

    public Solver()
    {
        _data = null;
    }

    public Solver(ISolverData data)
    {
        _data = data;
    }

    protected double? GetValue(string name)
    {
        // Instances built without data fail here on any lookup.
        if(_data == null)
            throw new NullReferenceException(nameof(_data));
        return _data.GetValue(name);
    }
}
