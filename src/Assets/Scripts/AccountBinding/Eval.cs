// Missing from the first commit: works out an achievement's condition once its parameters are put in, e.g. "12>=10" (Achieve.FuncResult).
using System.Data;

namespace Define
{
    public static class Eval
    {
        public static object Result(string expression)
        {
            expression = expression.Replace("&&", " AND ").Replace("||", " OR ").Replace("==", "=").Replace("!=", "<>");
            return new DataTable().Compute(expression, string.Empty);
        }
    }
}
