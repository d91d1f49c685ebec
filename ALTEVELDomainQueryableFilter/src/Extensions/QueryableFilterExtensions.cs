/*
 * Narrows and orders IQueryable sources from filter objects, either by applying predicates the
 * caller builds or by building expression trees from a member name so a query provider can
 * translate them. Each Filter overload returns the source unchanged when its filter is null or not
 * set, and otherwise may add Where calls, so chained calls combine with AND. The FilteredOrderBy
 * overloads pass a filter's sort settings to one core method, which turns the first matching field
 * into OrderBy and later ones into ThenBy, sharing progress through a ref flag the caller keeps
 * across the chain. String filters on in-memory sources get an extra not-null Where from
 * LinqFilter before BeginsWith, Contains or EndsWith is added.
 */
using ALTEVEL.Common.Extensions;
using ALTEVEL.Domain.QueryableFilter.FieldTypeFilters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace ALTEVEL.Domain.QueryableFilter.Extensions
{
    /// <summary>
    /// Every method is static and keeps no state; the only state shared between calls is the
    /// firstSortApplied flag the caller passes by ref through a FilteredOrderBy chain.
    /// </summary>
    public static class QueryableFilterExtensions
    {
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, bool? sortBy, int? sortByIndex, bool? sortDescending, int filterIndex, Expression<Func<T, TKey>> orderByExpression)
        {
            //Don't sort on this field
            if (!sortBy.HasValue || !sortBy.Value || !sortByIndex.HasValue || !sortDescending.HasValue || orderByExpression == null || sortByIndex != filterIndex)
                return orderedSource;
            else if (firstSortApplied)
                return sortDescending.Value ? Queryable.ThenByDescending(orderedSource, orderByExpression) : Queryable.ThenBy(orderedSource, orderByExpression);
            else
            {
                // Setting the flag here sends every later matching field in the same chain to the
                // ThenBy branch above, so only the first field whose SortByIndex equals its
                // filterIndex gets OrderBy. A field is skipped when sorting is off, any sort
                // setting is null, the key expression is null, or the indexes differ; a null
                // filter in the typed overloads gives null settings and is skipped too. Example:
                // calls for fields 0, 1, 2 where field 0 has SortBy false, field 1 has SortByIndex
                // 1 and field 2 has SortByIndex 2 give OrderBy on field 1, then ThenBy on field 2.
                firstSortApplied = true;
                // OrderBy is used even though the source is already an IOrderedQueryable, so it
                // starts a new primary ordering rather than extending whatever ordering came
                // before the chain.
                return sortDescending.Value ? Queryable.OrderByDescending(orderedSource, orderByExpression) : Queryable.OrderBy(orderedSource, orderByExpression);
            }
        }
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(this IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, ByteFilter filter, int filterIndex, Expression<Func<T, TKey>> orderByExpression) { return FilteredOrderBy(orderedSource, ref firstSortApplied, filter?.SortBy, filter?.SortByIndex, filter?.SortDescending, filterIndex, orderByExpression); }
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(this IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, BytesFilter filter, int filterIndex, Expression<Func<T, TKey>> orderByExpression) { return FilteredOrderBy(orderedSource, ref firstSortApplied, filter?.SortBy, filter?.SortByIndex, filter?.SortDescending, filterIndex, orderByExpression); }
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(this IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, BoolFilter filter, int filterIndex, Expression<Func<T, TKey>> orderByExpression) { return FilteredOrderBy(orderedSource, ref firstSortApplied, filter?.SortBy, filter?.SortByIndex, filter?.SortDescending, filterIndex, orderByExpression); }
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(this IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, IdFilter filter, int filterIndex, Expression<Func<T, TKey>> orderByExpression) { return FilteredOrderBy(orderedSource, ref firstSortApplied, filter?.SortBy, filter?.SortByIndex, filter?.SortDescending, filterIndex, orderByExpression); }
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(this IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, IdsFilter filter, int filterIndex, Expression<Func<T, TKey>> orderByExpression) { return FilteredOrderBy(orderedSource, ref firstSortApplied, filter?.SortBy, filter?.SortByIndex, filter?.SortDescending, filterIndex, orderByExpression); }
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(this IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, DoubleFilter filter, int filterIndex, Expression<Func<T, TKey>> orderByExpression) { return FilteredOrderBy(orderedSource, ref firstSortApplied, filter?.SortBy, filter?.SortByIndex, filter?.SortDescending, filterIndex, orderByExpression); }
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(this IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, DoublesFilter filter, int filterIndex, Expression<Func<T, TKey>> orderByExpression) { return FilteredOrderBy(orderedSource, ref firstSortApplied, filter?.SortBy, filter?.SortByIndex, filter?.SortDescending, filterIndex, orderByExpression); }
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(this IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, DateRangeFilter filter, int filterIndex, Expression<Func<T, TKey>> orderByExpression) { return FilteredOrderBy(orderedSource, ref firstSortApplied, filter?.SortBy, filter?.SortByIndex, filter?.SortDescending, filterIndex, orderByExpression); }
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(this IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, DateFilter filter, int filterIndex, Expression<Func<T, TKey>> orderByExpression) { return FilteredOrderBy(orderedSource, ref firstSortApplied, filter?.SortBy, filter?.SortByIndex, filter?.SortDescending, filterIndex, orderByExpression); }
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(this IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, StringsFilter filter, int filterIndex, Expression<Func<T, TKey>> orderByExpression) { return FilteredOrderBy(orderedSource, ref firstSortApplied, filter?.SortBy, filter?.SortByIndex, filter?.SortDescending, filterIndex, orderByExpression); }
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(this IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, StringFilter filter, int filterIndex, Expression<Func<T, TKey>> orderByExpression) { return FilteredOrderBy(orderedSource, ref firstSortApplied, filter?.SortBy, filter?.SortByIndex, filter?.SortDescending, filterIndex, orderByExpression); }
        /// <summary>
        /// MAKE SURE TO USE IN A CHAIN OF "ThenBy()..." AND KEEP TRACK OF firstSortApplied!!!
        /// </summary>
        public static IOrderedQueryable<T> FilteredOrderBy<T, TKey>(this IOrderedQueryable<T> orderedSource, ref bool firstSortApplied, IntFilter filter, int filterIndex, Expression<Func<T, TKey>> orderByExpression) { return FilteredOrderBy(orderedSource, ref firstSortApplied, filter?.SortBy, filter?.SortByIndex, filter?.SortDescending, filterIndex, orderByExpression); }


        /// <summary>
        /// Detects an existing filter from the query's text: ToString is upper-cased and searched
        /// for " WHERE " with spaces on both sides, so only providers that render the query as
        /// SQL-like text can be detected. For example, "SELECT * FROM Items WHERE Id = 1" gives
        /// true, and a null source gives false.
        /// </summary>
        public static bool IsFiltered<T>(this IQueryable<T> source)
        {
            return source != null && source.ToString().ToUpper().Contains(" WHERE ");
        }
        /// <summary>
        /// Applies one of two predicates the caller builds: none when the filter is null or not
        /// set, isNullExpression when the filter is set to a null value, and equalsExpression
        /// otherwise. A null predicate for the chosen case leaves the source unchanged rather than
        /// throwing.
        /// </summary>
        public static IQueryable<T> Filter<T>(this IQueryable<T> source, ByteFilter filter, Expression<Func<T, bool>> equalsExpression, Expression<Func<T, bool>> isNullExpression)
        {
            if (filter == null || !filter.IsValueSet)
                return source;
            else if (!filter.Value.HasValue)
                return isNullExpression != null ? source.Where(isNullExpression) : source;
            else
                return equalsExpression != null ? source.Where(equalsExpression) : source;
        }
        /// <summary>
        /// Makes the same three-way choice as the ByteFilter overload, for an IdFilter with a
        /// nullable Value: unset means no filter, a set null Value selects isNullExpression, and a
        /// set number selects equalsExpression.
        /// </summary>
        public static IQueryable<T> Filter<T>(this IQueryable<T> source, IdFilter filter, Expression<Func<T, bool>> equalsExpression, Expression<Func<T, bool>> isNullExpression)
        {
            if (filter == null || !filter.IsValueSet)
                return source;
            else if (!filter.Value.HasValue)
                return isNullExpression != null ? source.Where(isNullExpression) : source;
            else
                return equalsExpression != null ? source.Where(equalsExpression) : source;
        }
        /// <summary>
        /// Builds the predicate from the member name rather than from caller expressions: it seeds
        /// PredicateFilterExtensions.Filter with TruePredicate, so whatever that method adds is
        /// combined onto an always-true start, then applies the result as a single Where.
        /// </summary>
        public static IQueryable<T> Filter<T>(this IQueryable<T> source, IdsFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet) return source;
            else
            {
                var expression = PredicateFilterExtensions.TruePredicate<T>();
                expression = PredicateFilterExtensions.Filter(expression, filter, fieldName);
                return source.Where(expression);
            }
        }
        /// <summary>
        /// Single-id counterpart of the IdsFilter overload above, using the same TruePredicate seed
        /// and one Where.
        /// </summary>
        public static IQueryable<T> Filter<T>(this IQueryable<T> source, IdFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet) return source;
            else
            {
                var expression = PredicateFilterExtensions.TruePredicate<T>();
                expression = PredicateFilterExtensions.Filter(expression, filter, fieldName);
                return source.Where(expression);
            }
        }
        /// <summary>
        /// Matches a Guid member against the set values of a GuidsFilter. Values marked equal
        /// become one list used as list.Contains(x.Field), and values marked DoesNotEqual become a
        /// second list used as !list.Contains(x.Field). Both Where calls are applied, so a row must
        /// be in the first list when it is not empty and outside the second. Example: A equal, B
        /// not equal, C equal gives Where([A, C].Contains(x.Field)) then
        /// Where(![B].Contains(x.Field)).
        /// </summary>
        public static IQueryable<T> Filter<T>(this IQueryable<T> source, GuidsFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet) return source;
            else
            {
                // One parameter instance is shared by the member access and the lambda, because a
                // lambda body must refer to the same ParameterExpression the lambda declares.
                var parameterExpression = Expression.Parameter(typeof(T));
                var propertyInfo = typeof(T).GetProperty(fieldName);
                // The member's declared type decides the element type of the lists. For a
                // Nullable<> property the filter values are kept as they are, so null entries stay
                // in the lists and are compared with the nullable member. A name that matches no
                // public property gives null here and falls through to the non-nullable path
                // below.
                if (propertyInfo != null && Nullable.GetUnderlyingType(propertyInfo.PropertyType) != null)
                {
                    // Filters without a set value are dropped, and the rest are split by their
                    // DoesNotEqual flag, so each set value lands in exactly one of the two lists.
                    var listEquals = filter.Filters.Where(f => f.IsValueSet && !f.DoesNotEqual).Select(s => s.Value).ToList();
                    var listDoesNotEqual = filter.Filters.Where(f => f.IsValueSet && f.DoesNotEqual).Select(s => s.Value).ToList();

                    // Contains is looked up on the list's own runtime type, so its parameter type
                    // is the list's element type; one MethodInfo serves both lists because they
                    // share that type.
                    var containsMethod = listEquals.GetType().GetMethod("Contains");
                    if (containsMethod == null) throw new Exception("Could not find nullable Guid 'Contains' method.");
                    // The Where is added only when at least one equal value exists; with no equal
                    // values, every row passes this step instead of none.
                    if (listEquals.Any())
                    {
                        var containsCallExpr = Expression.Call(Expression.Constant(listEquals), containsMethod,
                            Expression.Property(parameterExpression, fieldName));
                        source = source.Where(Expression.Lambda<Func<T, bool>>(containsCallExpr, parameterExpression));
                    }

                    // The negated Contains keeps rows whose member matches none of the
                    // DoesNotEqual values.
                    if (listDoesNotEqual.Any())
                    {
                        var containsCallExpr = Expression.Not(Expression.Call(Expression.Constant(listDoesNotEqual), containsMethod,
                            Expression.Property(parameterExpression, fieldName)));
                        source = source.Where(Expression.Lambda<Func<T, bool>>(containsCallExpr, parameterExpression));
                    }
                    return source;
                }

                // For a non-nullable member the values are unwrapped with .Value.Value, so set
                // filters holding a null value are left out of both lists here.
                var listEqualsNonNullable = filter.Filters.Where(f => f.IsValueSet && f.Value != null && !f.DoesNotEqual).Select(s => s.Value.Value).ToList();
                var listDoesNotEqualNonNullable = filter.Filters.Where(f => f.IsValueSet && f.Value != null && f.DoesNotEqual).Select(s => s.Value.Value).ToList();

                var containsMethodNonNullable = listEqualsNonNullable.GetType().GetMethod("Contains");
                if (containsMethodNonNullable == null) throw new Exception("Could not find Guid 'Contains' method.");
                if (listEqualsNonNullable.Any())
                {
                    var containsCallExpr = Expression.Call(Expression.Constant(listEqualsNonNullable), containsMethodNonNullable, Expression.Property(parameterExpression, fieldName));
                    source = source.Where(Expression.Lambda<Func<T, bool>>(containsCallExpr, parameterExpression));
                }

                if (listDoesNotEqualNonNullable.Any())
                {
                    var containsCallExpr = Expression.Not(Expression.Call(Expression.Constant(listDoesNotEqualNonNullable), containsMethodNonNullable, Expression.Property(parameterExpression, fieldName)));
                    source = source.Where(Expression.Lambda<Func<T, bool>>(containsCallExpr, parameterExpression));
                }

                // Both paths add at most two Where calls; when both lists are empty, the source
                // comes back unchanged.
                return source;
            }
        }
        /// <summary>
        /// Compares a numeric member with a DoubleFilter value using the operator chosen by
        /// MatchType, building x =&gt; x.Field op value. The filter is ignored when it is null, not
        /// set, or NotSet. A null value is used only for Equals and DoesNotEqual, where it becomes
        /// an is-null or is-not-null test; with any comparison operator a null value leaves the
        /// source unchanged.
        /// </summary>
        public static IQueryable<T> Filter<T>(this IQueryable<T> source, DoubleFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet || filter.MatchType == NumberFilterBase.FilterMatchType.NotSet)
                return source;
            // This check means the comparison cases below run only when a value is present, so
            // constant is never null there.
            if (!filter.Value.HasValue && !(filter.MatchType == NumberFilterBase.FilterMatchType.Equals || filter.MatchType == NumberFilterBase.FilterMatchType.DoesNotEqual))
                return source;

            var parameterExpression = Expression.Parameter(typeof(T));

            // PropertyOrField accepts either a property or a field with that name, and its Type
            // drives the conversions below.
            var propertyOrField = Expression.PropertyOrField(parameterExpression, fieldName);
            UnaryExpression constant = null;
            ConstantExpression nullConstant = null;

            if (filter.Value.HasValue)
            {
                // The double is converted to the member's type so both operands share one type;
                // for example Value 5.0 against a double? member becomes Convert(5.0, double?),
                // and GreaterThan then compares two nullable operands.
                constant = Expression.Convert(Expression.Constant(filter.Value.Value), propertyOrField.Type);
            }
            else
            {
                // The null constant is typed as the member so Equal and NotEqual get matching
                // operand types for a null test.
                nullConstant = Expression.Constant(null, propertyOrField.Type);
            }

            // Example: MatchType IsLessThanOrEqualTo with Value 10 gives Where(x => x.Field <=
            // 10).
            switch (filter.MatchType)
            {
                case NumberFilterBase.FilterMatchType.DoesNotEqual:
                    // With no value, DoesNotEqual becomes x.Field != null and keeps every row that
                    // has a value.
                    var lambdaExpressionNE = filter.Value.HasValue ? Expression.NotEqual(propertyOrField, constant) : Expression.NotEqual(propertyOrField, nullConstant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionNE, parameterExpression));
                    break;
                case NumberFilterBase.FilterMatchType.IsGreaterThan:
                    var lambdaExpressionIgt = Expression.GreaterThan(propertyOrField, constant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionIgt, parameterExpression));
                    break;
                case NumberFilterBase.FilterMatchType.IsGreaterThanOrEqualTo:
                    var lambdaExpressionIgte = Expression.GreaterThanOrEqual(propertyOrField, constant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionIgte, parameterExpression));
                    break;
                case NumberFilterBase.FilterMatchType.IsLessThan:
                    var lambdaExpressionIlt = Expression.LessThan(propertyOrField, constant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionIlt, parameterExpression));
                    break;
                case NumberFilterBase.FilterMatchType.IsLessThanOrEqualTo:
                    var lambdaExpressionIlte = Expression.LessThanOrEqual(propertyOrField, constant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionIlte, parameterExpression));
                    break;
                // Equals and any match type not listed above end here, so an unlisted MatchType
                // still filters by equality instead of being ignored.
                default:
                    var lambdaExpressionEq = filter.Value.HasValue ? Expression.Equal(propertyOrField, constant) : Expression.Equal(propertyOrField, nullConstant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionEq, parameterExpression));
                    break;
            }
            return source;
        }
        /// <summary>
        /// Mirrors the DoubleFilter overload step for step with an int value: the same early
        /// returns, the same conversion of the constant to the member type, and the same operator
        /// for each MatchType. Example: IsGreaterThan with Value 3 on an int? member gives Where(x
        /// =&gt; x.Field &gt; (int?)3).
        /// </summary>
        public static IQueryable<T> Filter<T>(this IQueryable<T> source, IntFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet || filter.MatchType == NumberFilterBase.FilterMatchType.NotSet)
                return source;
            if (!filter.Value.HasValue && !(filter.MatchType == NumberFilterBase.FilterMatchType.Equals || filter.MatchType == NumberFilterBase.FilterMatchType.DoesNotEqual))
                return source;

            var parameterExpression = Expression.Parameter(typeof(T));

            var propertyOrField = Expression.PropertyOrField(parameterExpression, fieldName);
            UnaryExpression constant = null;
            ConstantExpression nullConstant = null;

            if (filter.Value.HasValue)
            {
                constant = Expression.Convert(Expression.Constant(filter.Value.Value), propertyOrField.Type);
            }
            else
            {
                nullConstant = Expression.Constant(null, propertyOrField.Type);
            }

            switch (filter.MatchType)
            {
                case NumberFilterBase.FilterMatchType.DoesNotEqual:
                    var lambdaExpressionNE = filter.Value.HasValue ? Expression.NotEqual(propertyOrField, constant) : Expression.NotEqual(propertyOrField, nullConstant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionNE, parameterExpression));
                    break;
                case NumberFilterBase.FilterMatchType.IsGreaterThan:
                    var lambdaExpressionIgt = Expression.GreaterThan(propertyOrField, constant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionIgt, parameterExpression));
                    break;
                case NumberFilterBase.FilterMatchType.IsGreaterThanOrEqualTo:
                    var lambdaExpressionIgte = Expression.GreaterThanOrEqual(propertyOrField, constant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionIgte, parameterExpression));
                    break;
                case NumberFilterBase.FilterMatchType.IsLessThan:
                    var lambdaExpressionIlt = Expression.LessThan(propertyOrField, constant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionIlt, parameterExpression));
                    break;
                case NumberFilterBase.FilterMatchType.IsLessThanOrEqualTo:
                    var lambdaExpressionIlte = Expression.LessThanOrEqual(propertyOrField, constant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionIlte, parameterExpression));
                    break;
                default:
                    var lambdaExpressionEq = filter.Value.HasValue ? Expression.Equal(propertyOrField, constant) : Expression.Equal(propertyOrField, nullConstant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionEq, parameterExpression));
                    break;
            }
            return source;
        }
        /// <summary>
        /// Builds a string test on a member from a StringFilter. BeginsWith, Contains and EndsWith
        /// call the matching string method with the value, DoesNotContain adds a negated Contains
        /// that allows nulls, DoesNotEqual compares with !=, and Equals or any other type compares
        /// with ==. A null filter, an unset value or NotSet leaves the source unchanged, and a null
        /// value is used only for Equals and DoesNotEqual.
        /// </summary>
        public static IQueryable<T> Filter<T>(this IQueryable<T> source, StringFilter filter, string fieldName)
        {
            if (filter == null || !filter.IsValueSet || filter.MatchType == StringFilter.FilterMatchType.NotSet)
                return source;
            if (filter.Value == null && !(filter.MatchType == StringFilter.FilterMatchType.Equals || filter.MatchType == StringFilter.FilterMatchType.DoesNotEqual))
                return source;

            var parameterExpression = Expression.Parameter(typeof(T));
            var propertyOrField = Expression.PropertyOrField(parameterExpression, fieldName);

            // The value constant is typed as the member so the string methods below get an
            // argument of the member's type.
            var constant = Expression.Constant(filter.Value, propertyOrField.Type);
            // The single-string overloads are named by parameter type because string has several
            // StartsWith and EndsWith overloads, and a lookup by name alone would be ambiguous.
            MethodInfo methodInfoContains = typeof(string).GetMethod("Contains", new[] { typeof(string) });
            MethodInfo methodInfoStartsWith = typeof(string).GetMethod("StartsWith", new[] { typeof(string) });
            MethodInfo methodInfoEndsWith = typeof(string).GetMethod("EndsWith", new[] { typeof(string) });
            if (methodInfoContains == null || methodInfoStartsWith == null || methodInfoEndsWith == null)
                throw new Exception("Could not find filter method name");

            // The null guard must be added before the method-call Where: on an in-memory source,
            // chained Where calls run in order for each element, so a null member is removed
            // before StartsWith, Contains or EndsWith would be called on it.
            source = source.LinqFilter(filter, parameterExpression, propertyOrField);

            switch (filter.MatchType)
            {
                case StringFilter.FilterMatchType.BeginsWith:
                    var lambdaExpressionSw = Expression.Call(propertyOrField, methodInfoStartsWith, constant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionSw, parameterExpression));
                    break;
                case StringFilter.FilterMatchType.Contains:
                    var lambdaExpressionC = Expression.Call(propertyOrField, methodInfoContains, constant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionC, parameterExpression));
                    break;
                case StringFilter.FilterMatchType.DoesNotContain:
                    // Rows with a null member count as not containing the value. The predicate
                    // gets a not-null clause, then the negated Contains, then an is-null clause,
                    // and true is passed to AddConditionalToPredicate only for the is-null clause.
                    var lambdaExpressionNoNullCheck = Expression.NotEqual(propertyOrField, Expression.Constant(null, propertyOrField.Type));
                    var lambdaExpressionIsNullCheck = Expression.Equal(propertyOrField, Expression.Constant(null, propertyOrField.Type));
                    var lambdaExpressionNC = Expression.Not(Expression.Call(propertyOrField, methodInfoContains, constant));
                    var doesNotContainPredicate = PredicateFilterExtensions.TruePredicate<T>();
                    doesNotContainPredicate = doesNotContainPredicate.AddConditionalToPredicate(Expression.Lambda<Func<T, bool>>(lambdaExpressionNoNullCheck, parameterExpression), false);
                    doesNotContainPredicate = doesNotContainPredicate.AddConditionalToPredicate(Expression.Lambda<Func<T, bool>>(lambdaExpressionNC, parameterExpression), false);
                    doesNotContainPredicate = doesNotContainPredicate.AddConditionalToPredicate(Expression.Lambda<Func<T, bool>>(lambdaExpressionIsNullCheck, parameterExpression), true);
                    source = source.Where(doesNotContainPredicate);
                    break;
                case StringFilter.FilterMatchType.DoesNotEqual:
                    var lambdaExpressionNE = Expression.NotEqual(propertyOrField, Expression.Constant(filter.Value));
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionNE, parameterExpression));
                    break;
                case StringFilter.FilterMatchType.EndsWith:
                    var lambdaExpressionEw = Expression.Call(propertyOrField, methodInfoEndsWith, constant);
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionEw, parameterExpression));
                    break;
                default:
                    var lambdaExpressionEq = Expression.Equal(propertyOrField, Expression.Constant(filter.Value));
                    source = source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionEq, parameterExpression));
                    break;
            }
            return source;
        }
        /// <summary>
        /// Filters an id member by a list of ids found for a string filter. The negated string
        /// matches, DoesNotContain and DoesNotEqual, turn every id into a DoesNotEqual entry, which
        /// excludes rows with those ids; all other match types keep only rows whose id is in the
        /// list. The filter is read without a null check, so it must not be null.
        /// </summary>
        public static IQueryable<T> FilterIdByString<T>(this IQueryable<T> runningWhereClause, StringFilter filter, List<long> ids, string fieldName)
        {
            if (filter.MatchType == StringFilter.FilterMatchType.DoesNotContain ||
                filter.MatchType == StringFilter.FilterMatchType.DoesNotEqual)
                return runningWhereClause.Filter(GetIdsFilter(ids, true), fieldName);
            else
                return runningWhereClause.Filter(GetIdsFilter(ids), fieldName);
        }
        /// <summary>
        /// Wraps each id in an IdsFilter entry with the same match type, in list order; ids must
        /// not be null because ForEach is called on it.
        /// </summary>
        private static IdsFilter GetIdsFilter(List<long> ids, bool doesNotEqual = false)
        {
            var idsFilter = new IdsFilter(new SortOptions());
            var filterMatch = doesNotEqual ? IdFilter.FilterMatchType.DoesNotEqual : IdFilter.FilterMatchType.Equals;
            ids.ForEach(id => idsFilter.AddValue(id, filterMatch, false, true));
            return idsFilter;
        }
        /// <summary>
        /// Picks one predicate built by the caller according to MatchType and applies it. The
        /// filter's value is not read here, so the expressions must already contain it. A null
        /// predicate for the chosen type returns the source unchanged, and Equals or any unlisted
        /// type falls to equalsExpression.
        /// </summary>
        public static IQueryable<T> Filter<T>(this IQueryable<T> source, StringFilter filter, Expression<Func<T, bool>> beginsWithExpression, Expression<Func<T, bool>> endsWithExpression, Expression<Func<T, bool>> containsExpression, Expression<Func<T, bool>> doesNotContainExpression, Expression<Func<T, bool>> equalsExpression, Expression<Func<T, bool>> doesNotEqualExpression)
        {
            if (filter == null || !filter.IsValueSet || filter.MatchType == StringFilter.FilterMatchType.NotSet)
                return source;

            switch (filter.MatchType)
            {
                case StringFilter.FilterMatchType.BeginsWith:
                    return beginsWithExpression != null ? source.Where(beginsWithExpression) : source;
                case StringFilter.FilterMatchType.Contains:
                    return containsExpression != null ? source.Where(containsExpression) : source;
                case StringFilter.FilterMatchType.DoesNotContain:
                    return doesNotContainExpression != null ? source.Where(doesNotContainExpression) : source;
                case StringFilter.FilterMatchType.DoesNotEqual:
                    return doesNotEqualExpression != null ? source.Where(doesNotEqualExpression) : source;
                case StringFilter.FilterMatchType.EndsWith:
                    return endsWithExpression != null ? source.Where(endsWithExpression) : source;
                default:
                    return equalsExpression != null ? source.Where(equalsExpression) : source;
            }
        }
        /// <summary>
        /// Adds x =&gt; x.Field != null only for in-memory sources and only ahead of BeginsWith,
        /// Contains or EndsWith with a non-null value; for other providers, the string calls are
        /// left for the provider to translate. It returns just the guarded source, and the caller
        /// adds the actual string test.
        /// </summary>
        private static IQueryable<T> LinqFilter<T>(this IQueryable<T> source, StringFilter filter, ParameterExpression parameterExpression, MemberExpression propertyOrField)
        {
            // The provider is recognized by its text starting with System.Collections; any other
            // provider returns the source unchanged.
            if (!source.Provider.ToString().StartsWith("System.Collections"))
                return source;
            // BeginsWith, Contains and EndsWith with a non-null value add the guard.
            if (filter.Value != null &&
                (filter.MatchType == StringFilter.FilterMatchType.BeginsWith || filter.MatchType == StringFilter.FilterMatchType.Contains ||
                 filter.MatchType == StringFilter.FilterMatchType.EndsWith))
            {
                //Must explicitly set != null for things such as List.Where(u=>u.SomeProperty.Contains("Value"))
                var lambdaExpressionIsNotNullCheck = Expression.NotEqual(propertyOrField, Expression.Constant(null));
                return source.Where(Expression.Lambda<Func<T, bool>>(lambdaExpressionIsNotNullCheck, parameterExpression));
            }

            // Equals, DoesNotEqual, DoesNotContain and null values get no guard here: the equality
            // tests need no method call on the member, and DoesNotContain builds its own null
            // checks.
            return source;
        }
    }
}
