// Stand-in for the expression library org.matheval (not served by the package registry here).
// Holds only what the project calls: Expression(string) and Eval<T>(); the evaluation itself is
// handed on to System.Data.DataTable.Compute.
using System;
using System.Data;
using System.Globalization;

namespace org.matheval
{
    public class Expression
    {
        private readonly string _formula;

        public Expression(string formula)
        {
            _formula = formula;
        }

        public T Eval<T>()
        {
            object result = new DataTable().Compute(_formula, null);
            if (result == null || result is DBNull) throw new InvalidOperationException("Expression has no value: " + _formula);
            if (typeof(T) == typeof(string)) return (T)(object)Convert.ToString(result, CultureInfo.InvariantCulture);
            if (typeof(T) == typeof(bool) && !(result is bool)) throw new InvalidCastException("Expression is not a boolean: " + _formula);
            return (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
