/*
 * Resolves a property lambda to its PropertyInfo and rejects expressions that are not properties
 * of TSource.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace CyvaVan.Common.Shared.Utils
{
    public static class ReflectionUtil
    {
        public static PropertyInfo GetPropertyInfo<TSource, TProperty>(
            TSource source,
            Expression<Func<TSource, TProperty>> propertyLambda)
        {
            Type type = typeof(TSource);

            // Any body that is not a plain member access fails here, including a method call or
            // the boxing conversion added when TProperty is object.
            MemberExpression member = propertyLambda.Body as MemberExpression;
            if (member == null)
                throw new ArgumentException(String.Format(
                    "Expression '{0}' refers to a method, not a property.",
                    propertyLambda.ToString()));

            PropertyInfo propInfo = member.Member as PropertyInfo;
            if (propInfo == null)
                throw new ArgumentException(String.Format(
                    "Expression '{0}' refers to a field, not a property.",
                    propertyLambda.ToString()));

            // Accepts a property reflected from TSource or from one of its base classes. Any other
            // type throws.
            if (type != propInfo.ReflectedType &&
                !type.IsSubclassOf(propInfo.ReflectedType))
                throw new ArgumentException(String.Format(
                    "Expresion '{0}' refers to a property that is not from type {1}.",
                    propertyLambda.ToString(),
                    type));

            return propInfo;
        }
    }
}
