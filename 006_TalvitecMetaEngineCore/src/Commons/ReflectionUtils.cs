/*
 * Pulls the MethodInfo out of a lambda whose body is a single method call, such as () =>
 * Foo.Bar(); any other body makes the cast throw InvalidCastException.
 */
using System.Linq.Expressions;
using System.Reflection;

namespace Talvitec.Meta.Engine.Core.Commons
{
    static class ReflectionUtils
    {
        public static MethodInfo GetMethodInfo(Expression<System.Action> expression)
        {
            return ((MethodCallExpression) expression.Body).Method;
        }

        public static MethodInfo GetMethodInfo<TClass>(Expression<System.Action<TClass>> expression)
        {
            return ((MethodCallExpression) expression.Body).Method;
        }
    }
}
